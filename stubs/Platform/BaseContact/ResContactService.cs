// Stand-in for the maker's GALREVAN.BaseContact module (not available here).
using GALREVAN.BaseService.DB;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Common.Exceptions;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseContact.Business.ResContact;

public interface IResContactService
{
    /// <summary>Inserts or updates (by Id) the contact in the given application.</summary>
    Task<ResContactEntity> SaveAsync(Guid applicationId, ResContactEntity entity, RequestUser actor);
}

public class ResContactService : IResContactService
{
    private readonly BaseServiceDbContext _db;

    public ResContactService(BaseServiceDbContext db) => _db = db;

    public async Task<ResContactEntity> SaveAsync(Guid applicationId, ResContactEntity entity, RequestUser actor)
    {
        ArgumentNullException.ThrowIfNull(entity);
        if (string.IsNullOrWhiteSpace(entity.Name)) throw new BusinessException("ResContactNameRequired");
        entity.ApplicationId = applicationId;
        if (entity.Id == Guid.Empty) entity.Id = Guid.NewGuid();
        var existing = await _db.ResContacts.FirstOrDefaultAsync(x => x.Id == entity.Id);
        if (existing == null)
        {
            entity.CreateTracking(actor?.UserId ?? Guid.Empty);
            _db.ResContacts.Add(entity);
            await _db.SaveChangesAsync();
            _db.Entry(entity).State = EntityState.Detached;
            return entity;
        }
        if (existing.ApplicationId != applicationId) throw new BusinessException("ResContactNotFound");
        entity.CreatedByUserId = existing.CreatedByUserId;
        entity.CreatedOnDate = existing.CreatedOnDate;
        entity.UpdateTracking(actor?.UserId ?? Guid.Empty);
        _db.Entry(existing).CurrentValues.SetValues(entity);
        await _db.SaveChangesAsync();
        _db.Entry(existing).State = EntityState.Detached;
        return entity;
    }
}
