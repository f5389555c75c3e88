using Microsoft.EntityFrameworkCore;
using GALREVAN.BaseContact.Business.ResPartners;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.PIM.Business.ProductTemplates.Interceptors;
using GALREVAN.PIM.DB;
using GALREVAN.PIM.Entities;

namespace GALREVAN.ProductTraceability.Business.Interceptors.PIM
{
    /// <summary>
    /// After a product template is saved, recomputes the company's "IsWeltefenEnterprise" flag from all
    /// of its non-deleted templates and saves the company.
    /// </summary>
    public class ProductTemplateAfterSavedInterceptor : IProductTemplateAfterSavedInterceptor
    {
        private readonly PIMServiceDbContext _dbPIMContext;
        private readonly IResPartnerService _resPartnerService;
        public int Order { get; set; } = 11;
        public ProductTemplateAfterSavedInterceptor(PIMServiceDbContext dbPIMContext, IResPartnerService resPartnerService)
        {
            _dbPIMContext = dbPIMContext;
            _resPartnerService = resPartnerService;
        }
        public virtual async Task Intercept(Guid applicationId, ProductTemplate oldProductTemplate, ProductTemplate updatedProductTemplate, RequestUser actor)
        {
            // The flag is recomputed from every template of the company, so the result does not
            // depend on which template was just saved.
            var listProductTmpl = await ListAllProductTemplateByCompanyIdAsync((Guid)updatedProductTemplate.CompanyId);
            // The query never returns null, so this check does not stop an empty list; an empty
            // list ends with "false" instead.
            if (listProductTmpl == null)
            {
                return;
            }
            var company = await _resPartnerService.FindAsync((Guid)updatedProductTemplate.CompanyId);
            if (company == null)
            {
                return;
            }
            var metadataObj = company.MetadataObj;
            // The flag is stored as the string "true" or "false", and only the first matching
            // field is updated.
            var weltefenMetadata = metadataObj.FirstOrDefault(m => m.FieldName == "IsWeltefenEnterprise");
            // A template counts as WELTEFEN only when its "IsWeltefen" value is exactly the string "true";
            // a missing field or any other value counts as not WELTEFEN.
            var weltefenProducts = listProductTmpl.Where(x => x?.MetadataContentObjs?.FirstOrDefault(m => m.FieldName == "IsWeltefen")?.FieldValues == "true");
            if (weltefenProducts != null && weltefenProducts.Any())
            {
                if (weltefenMetadata != null)
                {
                    // Cập nhật giá trị là "true" nếu có sản phẩm WELTEFEN
                    weltefenMetadata.FieldValues = "true";
                }
                else
                {
                    // Thêm metadata nếu chưa tồn tại
                    metadataObj.Add(new MetaField("IsWeltefenEnterprise", "true"));
                }
            }
            else
            {
                // Nếu có metadata thì cập nhật giá trị là "false"
                if (weltefenMetadata != null)
                {
                    weltefenMetadata.FieldValues = "false";
                }
                else
                {
                    // Thêm metadata nếu chưa tồn tại
                    metadataObj.Add(new MetaField("IsWeltefenEnterprise", "false"));
                }
            }
            // The list is assigned back to the company so that the change goes through the
            // MetadataObj setter before saving.
            company.MetadataObj = metadataObj;
            await _resPartnerService.SaveAsync(company.ApplicationId, (ResPartnerEntity)company, actor);
        }

        /// <summary>
        /// Returns an unexecuted query, so the database is read when the caller enumerates it.
        /// </summary>
        public virtual async Task<IEnumerable<ProductTemplate>> ListAllProductTemplateByCompanyIdAsync(Guid companyId)
        {
            return _dbPIMContext.ProductTemplates.Where(x => x.CompanyId == companyId && !x.IsDeleted);
        }
    }
}
