/*
 * Result of an approval or a decline. ApproveAsync fills Code, Name, Email and PhoneNumber from
 * the saved partner, plus the new UserName and plain Password. SendEmailDecline fills Name, Email,
 * PhoneNumber and Reason from the request, and properties left unset stay null.
 */
using GALREVAN.Framework.Entities.Metadata;
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using GALREVAN.Framework.Entities;
using GALREVAN.BaseContact.Entities.ResPartners;
using GALREVAN.BaseService.Entities;

namespace GALREVAN.ProductTraceability.Business.ApproveRegistration.Model
{
    public class ApproveRegistrationResponsive
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string Email { get; set; }
        public string PhoneNumber { get; set; }
        public string Status { get; set; }
        [NotMapped] public virtual List<MetaField> MetadataObj { get; set; }
        [NotMapped] public virtual List<MetaField> MetadataContentObj { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Reason { get; set; }
    }
}
