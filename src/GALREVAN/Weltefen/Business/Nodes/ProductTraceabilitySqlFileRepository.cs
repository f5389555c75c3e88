/*
 * Loads a single file entity by Id through the cache, switching the data context to the
 * application's database first.
 */
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.DB;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.DB;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Weltefen.Business.Nodes
{
    public class ProductTraceabilitySqlFileRepository : SqlFileRepository
    {
        private const string CachePrefix = "sfile-";
        private readonly ICacheService _cacheService;
        private readonly FileMngDataContext _dbContext;

        public ProductTraceabilitySqlFileRepository(
            FileMngDataContext dbContext,
            IDbConnectionStringResolver dbConnectionStringResolver,
            ICacheService cacheService) : base(dbContext, dbConnectionStringResolver, cacheService)
        {
            _dbContext = dbContext;
            _cacheService = cacheService;
        }

        public override async Task<FileEntity?> FindAsync(Guid applicationId, Guid id)
        {
            // The context must point at the application's database before the cached factory can
            // run its query.
            ChangeDatabase(applicationId);

            var cacheKey = BuildCacheKey(applicationId, id);

            // The factory runs only on a cache miss. AsNoTracking keeps the returned entity out of
            // the context's change tracker.
            return await _cacheService.GetOrCreate(cacheKey, async () =>
            {
                return await _dbContext.FileEntities
                    .AsNoTracking()
                    .FirstOrDefaultAsync(x => x.Id.Equals(id));
            });
        }
    }
}
