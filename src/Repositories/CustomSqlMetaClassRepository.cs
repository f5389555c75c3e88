/*
 * Metadata class repository that replaces the bulk save with an upsert scoped to one application.
 * For each input it looks up an existing row by Id, then by Code, and either updates the row it
 * finds or inserts the input. After the loop it commits all changes in one SaveChangesAsync call
 * and clears the application's cache. An empty input still commits, clears the cache and returns
 * an empty list. The single-item save just calls the base.
 */
using Microsoft.EntityFrameworkCore;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Extension;
using GALREVAN.Metadata.BusinessSqlServer.Implementations;
using GALREVAN.Metadata.DbSqlServer;
using GALREVAN.Metadata.Entities;

namespace GALREVAN.ProductTraceability.Business.Repositories;

public class CustomSqlMetaClassRepository : SqlMetaClassRepository
{
    private readonly MetadataSqlServerDbContext _dataContext;

    public CustomSqlMetaClassRepository(MetadataSqlServerDbContext dbContext, ICacheService cacheService) : base(dbContext, cacheService)
    {
        _dataContext = dbContext;
    }

    [Obsolete]
    public override async Task<MetaClass> SaveAsync(Guid applicationId, MetaClass metaClass)
    {
        return await base.SaveAsync(applicationId, metaClass);
    }

    [Obsolete]
    public override async Task<IEnumerable<MetaClass>> SaveAsync(Guid applicationId, IEnumerable<MetaClass> metaClasses)
    {
        // Collects the saved entities, existing or new, in input order for the return value.
        var updated = new List<MetaClass>();
        foreach (var metaClass in metaClasses)
        {
            MetaClass? existingMetaClass = null;
            // 1. Nếu FE truyền ID thì ưu tiên tìm theo ID
            if (metaClass.Id != Guid.Empty)
            {
                // AsNoTracking returns a detached entity, which Update below attaches and marks as
                // modified.
                existingMetaClass = await _dataContext.MetaClasses
                    .AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id == metaClass.Id && x.ApplicationId == applicationId);
            }

            // 2. Nếu không có ID thì mới kiểm tra bằng Code
            if (existingMetaClass == null && !string.IsNullOrEmpty(metaClass.Code))
            {
                // This lookup runs only when the Id lookup found nothing, so an Id match takes
                // precedence over a Code match; an empty Code skips it.
                existingMetaClass = await _dataContext.MetaClasses
                    .FirstOrDefaultAsync(x => x.Code == metaClass.Code && x.ApplicationId == applicationId);
            }

            // 3. Nếu tồn tại thì update
            if (existingMetaClass != null)
            {
                // Every field is copied from the input, MetaFields included, so null input values
                // overwrite stored ones. The row keeps its own Id even when it was found by Code,
                // is marked not deleted and is stamped with the current UTC time.
                existingMetaClass.Type = metaClass.Type;
                existingMetaClass.Code = metaClass.Code;
                existingMetaClass.Description = metaClass.Description;
                existingMetaClass.FriendlyName = metaClass.FriendlyName;
                existingMetaClass.MetadataProvider = metaClass.MetadataProvider;
                existingMetaClass.MetaFields = metaClass.MetaFields;
                existingMetaClass.IsActive = metaClass.IsActive;
                existingMetaClass.ApplicationId = applicationId;
                existingMetaClass.IsDeleted = false;
                existingMetaClass.LastModifiedOnDate = DateTime.UtcNow;

                _dataContext.MetaClasses.Update(existingMetaClass);
                updated.Add(existingMetaClass);
            }
            // 4. Nếu chưa tồn tại thì thêm mới
            else
            {
                // The Id is derived from Code plus the target application, so the same pair always
                // yields the same Id and each application gets its own.
                metaClass.Id = GuidUtils.GenerateGuidFromString(metaClass.Code + applicationId.ToString());
                metaClass.ApplicationId = applicationId;
                metaClass.CreatedOnDate = DateTime.UtcNow;
                metaClass.LastModifiedOnDate = DateTime.UtcNow;
                metaClass.IsDeleted = false;

                _dataContext.MetaClasses.Add(metaClass);
                updated.Add(metaClass);
            }

        }

        // Nothing is written until every item has been processed, and all adds and updates go out
        // in this single call.
        await _dataContext.SaveChangesAsync();
        // This runs after the commit, so the application's cached metadata is dropped once the new
        // rows exist.
        await InvalidCache(applicationId);
        return updated;
    }
}
