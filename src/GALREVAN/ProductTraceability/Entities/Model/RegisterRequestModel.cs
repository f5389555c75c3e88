/*
 * Two data shapes for portal self-registration: RegisterRequestModel carries the fields for the
 * user, the partner and the contact in one flat object, and RegisterModelResponse sends back a
 * subset of them. The response carries no password and none of the partner or contact fields.
 */
using GALREVAN.Framework.Entities.Metadata;

namespace GALREVAN.ProductTraceability.Entities.Model
{
    /// <summary>
    /// A portal self-registration: the user, the partner and the contact to create.
    /// </summary>
    public class RegisterRequestModel
    {
        public string FullName { get; set; }
        public string UserName { get; set; }
        public string Password { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// Three separate active flags come in: IsActive here, IsActiveRespartner and
        /// IsActiveResContact below; the model does not tie them together, so each must be set on
        /// its own.
        /// </summary>
        public bool IsActive { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string? ImageUrl { get; set; }
        public string? Vat { get; set; }
        public string ResPartnerType { get; set; }
        public string? Mobile { get; set; }
        public bool IsActiveRespartner { get; set; }
        public string? EmailRespartner { get; set; }
        public string? Street { get; set; }
        public List<MetaField>? MetadataObj { get; set; }
        public bool IsActiveResContact { get; set; }
    }

    /// <summary>
    /// The registration as answered to the portal.
    /// </summary>
    public class RegisterModelResponse
    {
        public string FullName { get; set; }
        public string UserName { get; set; }
        public string Email { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
    }
}
