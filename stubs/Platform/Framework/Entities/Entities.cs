// Stand-in for the maker's GALREVAN.Framework.Entities module (not available here).
namespace GALREVAN.Framework.Entities.Interfaces
{
    public interface IIdEntity
    {
        Guid Id { get; set; }
    }
}

namespace GALREVAN.Framework.Entities
{
    using GALREVAN.Framework.Entities.Interfaces;

    /// <summary>Id of an entity.</summary>
    public class BaseIdEntity : IIdEntity
    {
        public Guid Id { get; set; }
    }

    /// <summary>An entity owned by one application.</summary>
    public class BaseApplicationEntity : BaseIdEntity
    {
        public Guid ApplicationId { get; set; }
    }

    /// <summary>An application-scoped entity with create/update tracking and a soft-delete flag.</summary>
    public class BaseEntity : BaseApplicationEntity
    {
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public Guid? LastModifiedByUserId { get; set; }
        public DateTime LastModifiedOnDate { get; set; }
        public bool IsDeleted { get; set; }

        public virtual void CreateTracking(Guid actorId)
        {
            CreatedByUserId = actorId;
            CreatedOnDate = DateTime.UtcNow;
            LastModifiedByUserId = actorId;
            LastModifiedOnDate = CreatedOnDate;
        }

        public virtual void UpdateTracking(Guid actorId)
        {
            LastModifiedByUserId = actorId;
            LastModifiedOnDate = DateTime.UtcNow;
        }
    }

    /// <summary>A reference from one object (e.g. a QR stamp) to another object.</summary>
    public class RelatedObj
    {
        public string? ObjectId { get; set; }
        public string? ObjectCode { get; set; }
        public string? ObjectType { get; set; }
    }
}

namespace GALREVAN.Framework.Entities.Enums
{
    public enum SortDirection
    {
        Asc = 0,
        Desc = 1
    }
}

namespace GALREVAN.Framework.Entities.Metadata
{
    /// <summary>One named metadata value; values are kept as text.</summary>
    public class MetadataValue
    {
        public string? FieldName { get; set; }
        public string? FieldValues { get; set; }
    }

    /// <summary>A metadata field with its value and display text.</summary>
    public class MetaField : MetadataValue
    {
        public MetaField()
        {
        }

        public MetaField(string fieldName, string? fieldValues)
        {
            FieldName = fieldName;
            FieldValues = fieldValues;
        }

        public string? FieldValueTexts { get; set; }
    }
}
