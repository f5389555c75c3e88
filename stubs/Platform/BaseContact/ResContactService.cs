// Stand-in for the maker's GALREVAN.BaseContact module (not available here).
using GALREVAN.BaseService.DB;
using GALREVAN.BaseService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.DB;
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
        entity.ApplicationId = applicationId;
        if (entity.Id == Guid.Empty) entity.Id = Guid.NewGuid();
        var existing = await _db.ResContacts.FirstOrDefaultAsync(x => x.Id == entity.Id);
        _db.Entry(await _db.UpsertAsync(existing, entity, actor?.UserId ?? Guid.Empty)).State = EntityState.Detached;
        return entity;
    }
}
