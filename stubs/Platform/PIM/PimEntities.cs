// Stand-in for the maker's GALREVAN.PIM module (not available here): product templates and their variants.
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.PIM.Entities
{
    public class ProductTemplate : BaseEntity
    {
        /// <summary>Product type, e.g. "product" or "traceability-product".</summary>
        public string Type { get; set; } = "product";
        public string Name { get; set; } = string.Empty;
        public string? Description { get; set; }
        public string? ImageUrl { get; set; }
        public Guid? CompanyId { get; set; }
        public string? CategoryName { get; set; }
        public string? ProductTypeName { get; set; }
        public List<MetaField>? MetadataContentObjs { get; set; } = new();
    }

    /// <summary>A variant of a product template.</summary>
    public class ProductProduct : BaseEntity
    {
        public Guid ProductTmplId { get; set; }
        public string? VariantFullName { get; set; }
        public string? ImageUrl { get; set; }
        public List<MetaField>? MetadataContentObjs { get; set; } = new();
    }
}
