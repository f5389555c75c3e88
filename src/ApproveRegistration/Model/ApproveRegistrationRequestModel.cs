/*
 * Input for approving or declining a registration. ApproveAsync reads code, name, image, contact
 * and address fields, uses Ward as application metadata, and takes the Province, District and Ward
 * codes from MetadataObj entries by FieldName. SendEmailDecline uses Name, Email, PhoneNumber and
 * Reason. StringLength sets maximum lengths for validation, and NotMapped keeps the lists out of
 * entity mapping.
 */
using GALREVAN.Framework.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace GALREVAN.ProductTraceability.Business.ApproveRegistration.Model
{

    public sealed class ApproveRegistrationRequestModel
    {
        public string Code { get; set; }

        public string Name { get; set; }
        [StringLength(500)]
        public string? ImageUrl { get; set; }
        [StringLength(100)]
        public string? Email { get; set; }
        [StringLength(50)]
        public string PhoneNumber { get; set; }
        public string Status { get; set; }
        [StringLength(50)]
        public string Province { get; set; }
        [StringLength(50)]
        public string ProvinceName { get; set; }
        [StringLength(50)]
        public string District { get; set; }
        [StringLength(100)]
        public string DistrictName { get; set; }
        [StringLength(50)]
        public string Ward { get; set; }
        public string? WardName { get; set; }
        public string? Reason { get; set; }
        public string? Street { get; set; }
        [NotMapped] public List<MetaField> MetadataObj { get; set; }
        [NotMapped] public List<MetaField> MetadataContentObj { get; set; }
        public object MetadataContent { get; set; }
        public string MetaContentType { get; set; }
        public string Type { get; set; }
    }
}
