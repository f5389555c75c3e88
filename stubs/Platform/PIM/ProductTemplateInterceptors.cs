// Stand-in for the maker's GALREVAN.PIM module (not available here): product template save/delete hooks.
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interface;
using GALREVAN.PIM.Entities;

namespace GALREVAN.PIM.Business.ProductTemplates.Interceptors
{
    public interface IProductTemplateAfterSavedInterceptor : IOrderedInterceptor
    {
        /// <summary><paramref name="oldProductTemplate"/> is null when the template was just created.</summary>
        Task Intercept(Guid applicationId, ProductTemplate oldProductTemplate, ProductTemplate updatedProductTemplate, RequestUser actor);
    }

    public interface IProductTemplateAfterDeletedInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, List<ProductTemplate> deletedProductTemplates, RequestUser actor);
    }
}
