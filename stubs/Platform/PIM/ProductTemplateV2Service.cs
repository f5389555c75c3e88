// Stand-in for the maker's GALREVAN.PIM module (not available here): product template service.
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.Entities;
using GALREVAN.PIM.Business.ProductTemplates.Interceptors;
using GALREVAN.PIM.DB;
using GALREVAN.PIM.Entities;
using GALREVAN.PIM.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.PIM.Business
{
    public interface IProductTemplateV2Service
    {
        Task<ProductTemplateV2ResponseModel?> FindAsync(Guid applicationId, string type, Guid id, bool includeVariants = false, bool includeDeleted = false);
        Task<ProductTemplate> SaveAsync(Guid applicationId, string type, ProductTemplate model, RequestUser actor);
        Task<List<ProductTemplate>> DeleteAsync(Guid applicationId, string type, List<Guid> ids, RequestUser actor);
    }

    public class ProductTemplateV2Service : IProductTemplateV2Service
    {
        private readonly PIMServiceDbContext _db;
        private readonly IServiceProvider _serviceProvider;

        public ProductTemplateV2Service(PIMServiceDbContext db, IServiceProvider serviceProvider)
        {
            _db = db;
            _serviceProvider = serviceProvider;
        }

        public async Task<ProductTemplateV2ResponseModel?> FindAsync(Guid applicationId, string type, Guid id, bool includeVariants = false, bool includeDeleted = false)
        {
            var template = await _db.ProductTemplates.AsNoTracking().FirstOrDefaultAsync(x =>
                x.Id == id && x.ApplicationId == applicationId && x.Type == type && (includeDeleted || !x.IsDeleted));
            return template == null ? null : new ProductTemplateV2ResponseModel { ProductTemplate = template };
        }

        public async Task<ProductTemplate> SaveAsync(Guid applicationId, string type, ProductTemplate model, RequestUser actor)
        {
            var existing = model.Id == Guid.Empty ? null : await _db.ProductTemplates.FirstOrDefaultAsync(x =>
                x.Id == model.Id && x.ApplicationId == applicationId && x.Type == type && !x.IsDeleted);
            var oldEntity = existing == null ? null : await _db.ProductTemplates.AsNoTracking().FirstAsync(x => x.Id == existing.Id);
            if (existing == null)
            {
                if (model.Id == Guid.Empty || await _db.ProductTemplates.AnyAsync(x => x.Id == model.Id))
                {
                    model.Id = Guid.NewGuid();
                }
                model.IsDeleted = false;
            }
            model.ApplicationId = applicationId;
            model.Type = type;
            var saved = await _db.UpsertAsync(existing, model, actor.UserId);

            await _serviceProvider.GetServices<IProductTemplateAfterSavedInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, oldEntity!, saved, actor));
            return saved;
        }

        public async Task<List<ProductTemplate>> DeleteAsync(Guid applicationId, string type, List<Guid> ids, RequestUser actor)
        {
            var templates = await _db.ProductTemplates
                .Where(x => ids.Contains(x.Id) && x.ApplicationId == applicationId && x.Type == type && !x.IsDeleted)
                .ToListAsync();
            if (templates.Count == 0)
            {
                return templates;
            }

            var templateIds = templates.Select(x => x.Id).ToList();
            var variants = await _db.ProductProducts.Where(x => templateIds.Contains(x.ProductTmplId) && !x.IsDeleted).ToListAsync();
            foreach (var entity in templates.Cast<BaseEntity>().Concat(variants))
            {
                entity.IsDeleted = true;
                entity.UpdateTracking(actor.UserId);
            }
            await _db.SaveChangesAsync();

            await _serviceProvider.GetServices<IProductTemplateAfterDeletedInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, templates, actor));
            return templates;
        }
    }
}
