// Stand-in for the maker's GALREVAN.BaseContact module (not available here).
using GALREVAN.BaseContact.Business.ResPartners.Interceptors;
using GALREVAN.BaseService.DB;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Framework.Business.Interface;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Exceptions;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.ResContacts.Models;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.DependencyInjection;

namespace GALREVAN.BaseContact.Business.ResPartners.Interceptors
{
    public interface IRespartnerBeforeSaveInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor);
    }

    public interface IRespartnerAfterDeletedInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, IEnumerable<ResPartnerEntity> resPartners, RequestUser actor);
    }
}

namespace GALREVAN.BaseContact.Business.ResPartners
{
    public interface IResPartnerRepository
    {
        Task<ResPartnerEntity?> FindAsync(Guid applicationId, Guid id);
    }

    public class ResPartnerRepository : IResPartnerRepository
    {
        private readonly BaseServiceDbContext _db;

        public ResPartnerRepository(BaseServiceDbContext db) => _db = db;

        public async Task<ResPartnerEntity?> FindAsync(Guid applicationId, Guid id)
            => await _db.ResPartners.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Id == id);
    }

    public interface IResPartnerService
    {
        Task<ResPartnerEntity?> FindAsync(Guid id);
        Task<ResPartnerEntity?> FindAsync(Guid applicationId, Guid id);
        Task<ResPartnerEntity?> FindByCodeAsync(Guid applicationId, string code);
        Task<Pagination<ResPartnerEntity>> GetAllAsync(Guid applicationId, ResPartnerQueryModel queryModel);
        /// <summary>Lists partners of the given applications (all applications when null or empty).</summary>
        Task<Pagination<ResPartnerEntity>> GetAllAsync(IEnumerable<Guid>? applicationIds, ResPartnerQueryModel queryModel);
        /// <summary>Inserts or updates (by Id) after running the before-save interceptors.</summary>
        Task<ResPartnerEntity> SaveAsync(Guid applicationId, ResPartnerEntity entity, RequestUser actor);
        /// <summary>Deletes the partner and runs the after-deleted interceptors; null when not found.</summary>
        Task<ResPartnerEntity?> DeleteAsync(Guid applicationId, Guid id, RequestUser actor);
    }

    public class ResPartnerService : IResPartnerService
    {
        private readonly BaseServiceDbContext _db;
        private readonly IServiceProvider _provider;

        public ResPartnerService(BaseServiceDbContext db, IServiceProvider provider)
        {
            _db = db;
            _provider = provider;
        }

        public async Task<ResPartnerEntity?> FindAsync(Guid id)
            => await _db.ResPartners.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id);

        public async Task<ResPartnerEntity?> FindAsync(Guid applicationId, Guid id)
            => await _db.ResPartners.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Id == id);

        public async Task<ResPartnerEntity?> FindByCodeAsync(Guid applicationId, string code)
            => await _db.ResPartners.AsNoTracking().FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Code == code);

        public Task<Pagination<ResPartnerEntity>> GetAllAsync(Guid applicationId, ResPartnerQueryModel queryModel)
            => GetAllAsync(new[] { applicationId }, queryModel);

        public async Task<Pagination<ResPartnerEntity>> GetAllAsync(IEnumerable<Guid>? applicationIds, ResPartnerQueryModel queryModel)
        {
            var q = _db.ResPartners.AsNoTracking();
            var appIds = applicationIds?.ToList();
            if (appIds is { Count: > 0 }) q = q.Where(x => appIds.Contains(x.ApplicationId));
            if (!string.IsNullOrEmpty(queryModel.Type)) q = q.Where(x => x.Type == queryModel.Type);
            var terms = queryModel.ListTextSearch?.Where(t => !string.IsNullOrWhiteSpace(t)).Select(t => "%" + t.Trim() + "%").ToList();
            if (terms is { Count: > 0 })
                q = q.Where(x => terms.Any(t => EF.Functions.Like(x.Name!, t) || EF.Functions.Like(x.Code!, t) || EF.Functions.Like(x.Email!, t)));
            return await q.GetPagedAsync(queryModel, "Name, Id");
        }

        public async Task<ResPartnerEntity> SaveAsync(Guid applicationId, ResPartnerEntity entity, RequestUser actor)
        {
            entity.ApplicationId = applicationId;
            entity.MetadataObj ??= new();
            if (entity.Id == Guid.Empty) entity.Id = Guid.NewGuid();
            if (!string.IsNullOrEmpty(entity.Code) && await _db.ResPartners.AnyAsync(x => x.ApplicationId == applicationId && x.Code == entity.Code && x.Id != entity.Id))
                throw new BusinessException("ResPartnerCodeExisted");

            await _provider.GetServices<IRespartnerBeforeSaveInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, new[] { entity }, actor));

            var existing = await _db.ResPartners.FirstOrDefaultAsync(x => x.Id == entity.Id);
            _db.Entry(await _db.UpsertAsync(existing, entity, actor?.UserId ?? Guid.Empty)).State = EntityState.Detached;
            return entity;
        }

        public async Task<ResPartnerEntity?> DeleteAsync(Guid applicationId, Guid id, RequestUser actor)
        {
            var existing = await _db.ResPartners.FirstOrDefaultAsync(x => x.ApplicationId == applicationId && x.Id == id);
            if (existing == null) return null;
            _db.ResPartners.Remove(existing);
            await _db.SaveChangesAsync();
            _db.Entry(existing).State = EntityState.Detached;

            await _provider.GetServices<IRespartnerAfterDeletedInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, new[] { existing }, actor));
            return existing;
        }
    }
}
