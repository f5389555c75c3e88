// Stand-in for the maker's GALREVAN.FileManagementService module (entities and data context; not available here).
using System.Collections.Concurrent;
using System.ComponentModel.DataAnnotations.Schema;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Entities.Enums;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.FileManagementService.Entities.Enums
{
    /// <summary>Kind of node: D = folder, F = file.</summary>
    public enum NodeTypeEnum
    {
        D = 0,
        F = 1
    }
}

namespace GALREVAN.FileManagementService.Entities
{
    /// <summary>A node of the file tree (folder, file or business record such as "enterprise").</summary>
    public class NodeEntity : BaseEntity
    {
        public Guid? ParentId { get; set; }
        public string? Name { get; set; }
        public string? Code { get; set; }
        /// <summary>Business type, e.g. "enterprise" or "craft-village-information".</summary>
        public string Type { get; set; } = string.Empty;
        /// <summary>"D" (folder) or "F" (file); see <see cref="NodeTypeObj"/>.</summary>
        public string NodeType { get; set; } = nameof(NodeTypeEnum.D);
        public string? MetaContentType { get; set; }
        public Guid? RelatedFileId { get; set; }

        [NotMapped]
        public NodeTypeEnum NodeTypeObj
        {
            get => Enum.TryParse<NodeTypeEnum>(NodeType, true, out var value) ? value : NodeTypeEnum.D;
            set => NodeType = value.ToString();
        }

        /// <summary>Plain meta fields (rows of MetadataEntities with IsMetadataContent = false).</summary>
        [NotMapped]
        public List<MetaField>? MetadataObj { get; set; }

        /// <summary>Content fields of <see cref="MetaContentType"/> (rows with IsMetadataContent = true).</summary>
        [NotMapped]
        public List<MetaField>? MetadataContentObj { get; set; }

        [NotMapped]
        public ACLObject? ACLObject { get; set; }
    }

    /// <summary>One stored metadata value of a node.</summary>
    public class MetadataEntity : BaseApplicationEntity
    {
        public Guid NodeId { get; set; }
        public string? MetaFieldName { get; set; }
        /// <summary>TEXT, NUMBER, DATETIME, BOOLEAN or GUID.</summary>
        public string? FieldType { get; set; }
        public bool IsCultureSpecific { get; set; }
        public string? LanguageName { get; set; }
        public bool? BooleanValue { get; set; }
        public double? DoubleValue { get; set; }
        public DateTime? DateTimeValue { get; set; }
        public string? StringValue { get; set; }
        public Guid? GuidValue { get; set; }
        public bool IsMetadataContent { get; set; }
        public string? FieldSelectionValueJson { get; set; }
        public string? FieldValueTexts { get; set; }
        public int SortOrder { get; set; }
        public string? MetadataJson { get; set; }
    }

    public class ACLItem
    {
        public string? ObjectId { get; set; }
        public string? ObjectCode { get; set; }
        public string? ObjectName { get; set; }
        /// <summary>e.g. "ROLE" or "USER".</summary>
        public string? ObjectType { get; set; }
        /// <summary>e.g. "READ" or "WRITE".</summary>
        public string? AccessType { get; set; }
    }

    /// <summary>The access list of one object.</summary>
    public class ACLObject
    {
        public string? ObjectId { get; set; }
        public List<ACLItem> ACLItems { get; set; } = new();
    }

    /// <summary>One stored ACL item of a node.</summary>
    public class ACLItemEntity : ACLItem, IIdEntity
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid NodeId { get; set; }
    }

    /// <summary>A stored file; the content is on disk at <see cref="PhysicalPath"/>.</summary>
    public class FileEntity : BaseEntity
    {
        public string? FileName { get; set; }
        public string? ContentType { get; set; }
        public long Size { get; set; }
        public string? PhysicalPath { get; set; }
    }
}

namespace GALREVAN.FileManagementService.DB
{
    /// <summary>Tables NodeEntities, MetadataEntities, ACLItemEntities and FileEntities.</summary>
    public class FileMngDataContext : DbContext
    {
        private static readonly ConcurrentDictionary<string, bool> Prepared = new();

        public FileMngDataContext(DbContextOptions<FileMngDataContext> options) : base(options)
        {
        }

        public DbSet<NodeEntity> NodeEntities { get; set; }
        public DbSet<MetadataEntity> MetadataEntities { get; set; }
        public DbSet<ACLItemEntity> ACLItemEntities { get; set; }
        public DbSet<FileEntity> FileEntities { get; set; }

        protected override void OnModelCreating(ModelBuilder modelBuilder)
        {
            modelBuilder.Entity<NodeEntity>().HasIndex(x => new { x.ApplicationId, x.ParentId });
            modelBuilder.Entity<MetadataEntity>().HasIndex(x => x.NodeId);
            modelBuilder.Entity<ACLItemEntity>().HasIndex(x => x.NodeId);
        }

        /// <summary>Creates the schema (once) in another database, e.g. an application's own one.</summary>
        public static void EnsureSchema(string connectionString)
        {
            Prepared.GetOrAdd(connectionString, cs =>
            {
                using var context = new FileMngDataContext(new DbContextOptionsBuilder<FileMngDataContext>().UseSqlite(cs).Options);
                context.Database.EnsureCreated();
                return true;
            });
        }
    }
}
