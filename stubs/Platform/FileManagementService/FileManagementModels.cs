// Stand-in for the maker's GALREVAN.FileManagementService models and settings (not available here).
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.FileManagementService.Models
{
    /// <summary>Filters of a node list.</summary>
    public class NodeQueryModel : PaginationRequest
    {
        public string? Type { get; set; }
    }

    public class FlatNodeQueryModel : NodeQueryModel
    {
    }

    public class NodeFullResponseModel
    {
        public Guid Id { get; set; }
        public Guid ApplicationId { get; set; }
        public Guid? ParentId { get; set; }
        public string? Name { get; set; }
        public string? Code { get; set; }
        public string? Type { get; set; }
        public string? NodeType { get; set; }
        public string? MetaContentType { get; set; }
        public Guid? RelatedFileId { get; set; }
        public List<MetaField>? MetadataObj { get; set; }
        public List<MetaField>? MetadataContentObj { get; set; }
        public ACLObject? ACLObject { get; set; }
        public Guid? CreatedByUserId { get; set; }
        public DateTime CreatedOnDate { get; set; }
        public DateTime LastModifiedOnDate { get; set; }
    }
}

namespace GALREVAN.FileManagementService.Business
{
    /// <summary>Configuration section "FileSettings".</summary>
    public class FileSettings
    {
        /// <summary>Folder where uploaded files are stored (one sub-folder per application).</summary>
        public string RootFolder { get; set; } = Path.Combine(Path.GetTempPath(), "galrevan-files");
    }
}
