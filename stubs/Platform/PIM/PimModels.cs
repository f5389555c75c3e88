// Stand-in for the maker's GALREVAN.PIM module (not available here): query and response models.
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Models.Query;
using GALREVAN.PIM.Entities;

namespace GALREVAN.PIM.Models
{
    public class ProductProductQueryModel : PaginationRequest
    {
        /// <summary>Metadata filters on the variant's MetadataContentObjs.</summary>
        public List<MetadataFilterQuery>? MetaDataQueries { get; set; }
    }

    public class ProductProductWithTemplateInfoViewModelV2
    {
        public Guid Id { get; set; }
        public string? VariantFullName { get; set; }
        public string? ImageUrl { get; set; }
        public List<MetaField>? MetadataContentObjs { get; set; }
        public string? ProductTmplProductTypeName { get; set; }
        public string? CategoryName { get; set; }
        public string? Description { get; set; }
    }

    public class ProductTemplateV2ResponseModel
    {
        public ProductTemplate ProductTemplate { get; set; }
    }
}
