// Stand-in for the maker's GALREVAN.PIM module (not available here): product template service.
using GALREVAN.Framework.Business;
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
            if (template == null)
            {
                return null;
            }

            var response = new ProductTemplateV2ResponseModel { ProductTemplate = template };
            if (includeVariants)
            {
                response.ProductProducts = await _db.ProductProducts.AsNoTracking()
                    .Where(x => x.ProductTmplId == id && x.ApplicationId == applicationId && (includeDeleted || !x.IsDeleted))
                    .OrderBy(x => x.Code).ToListAsync();
            }
            return response;
        }

        public async Task<ProductTemplate> SaveAsync(Guid applicationId, string type, ProductTemplate model, RequestUser actor)
        {
            ArgumentNullException.ThrowIfNull(model);
            var now = DateTime.UtcNow;
            ProductTemplate? oldEntity = null;
            ProductTemplate saved;
            var existing = model.Id == Guid.Empty ? null : await _db.ProductTemplates.FirstOrDefaultAsync(x =>
                x.Id == model.Id && x.ApplicationId == applicationId && x.Type == type && !x.IsDeleted);
            if (existing != null)
            {
                oldEntity = await _db.ProductTemplates.AsNoTracking().FirstAsync(x => x.Id == existing.Id);
                if (!ReferenceEquals(existing, model))
                {
                    _db.Entry(existing).CurrentValues.SetValues(model);
                }
                existing.ApplicationId = applicationId;
                existing.Type = type;
                existing.CreatedByUserId = oldEntity.CreatedByUserId;
                existing.CreatedOnDate = oldEntity.CreatedOnDate;
                existing.LastModifiedByUserId = actor.UserId;
                existing.LastModifiedOnDate = now;
                saved = existing;
            }
            else
            {
                if (model.Id == Guid.Empty || await _db.ProductTemplates.AnyAsync(x => x.Id == model.Id))
                {
                    model.Id = Guid.NewGuid();
                }
                model.ApplicationId = applicationId;
                model.Type = type;
                model.IsDeleted = false;
                model.CreatedByUserId = model.LastModifiedByUserId = actor.UserId;
                model.CreatedOnDate = model.LastModifiedOnDate = now;
                _db.ProductTemplates.Add(model);
                saved = model;
            }
            await _db.SaveChangesAsync();

            foreach (var interceptor in _serviceProvider.GetServices<IProductTemplateAfterSavedInterceptor>().OrderBy(x => x.Order))
            {
                await interceptor.Intercept(applicationId, oldEntity!, saved, actor);
            }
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

            var now = DateTime.UtcNow;
            var templateIds = templates.Select(x => x.Id).ToList();
            var variants = await _db.ProductProducts.Where(x => templateIds.Contains(x.ProductTmplId) && !x.IsDeleted).ToListAsync();
            foreach (var entity in templates)
            {
                entity.IsDeleted = true;
                entity.LastModifiedByUserId = actor.UserId;
                entity.LastModifiedOnDate = now;
            }
            foreach (var variant in variants)
            {
                variant.IsDeleted = true;
                variant.LastModifiedByUserId = actor.UserId;
                variant.LastModifiedOnDate = now;
            }
            await _db.SaveChangesAsync();

            foreach (var interceptor in _serviceProvider.GetServices<IProductTemplateAfterDeletedInterceptor>().OrderBy(x => x.Order))
            {
                await interceptor.Intercept(applicationId, templates, actor);
            }
            return templates;
        }
    }
}
