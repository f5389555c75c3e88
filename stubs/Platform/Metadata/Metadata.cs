// Stand-in for the maker's GALREVAN.Metadata module (not available here).
using System.ComponentModel.DataAnnotations.Schema;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Business;
using GALREVAN.Metadata.BusinessSqlServer.Implementations;
using GALREVAN.Metadata.DbSqlServer;
using GALREVAN.Metadata.Entities;
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using Newtonsoft.Json;

namespace GALREVAN.Metadata.Entities
{
    /// <summary>A metadata class of an application: a named set of meta fields.</summary>
    public class MetaClass : BaseEntity
    {
        public string? Type { get; set; }
        public string? Code { get; set; }
        public string? FriendlyName { get; set; }
        public string? Description { get; set; }
        public string? MetadataProvider { get; set; }
        public bool IsActive { get; set; } = true;
        public int Order { get; set; }
        public string? MetaFieldsJson { get; set; }

        /// <summary>The fields, kept as JSON in <see cref="MetaFieldsJson"/>.</summary>
        [NotMapped]
        public List<MetaField>? MetaFields
        {
            get => string.IsNullOrEmpty(MetaFieldsJson) ? null : JsonConvert.DeserializeObject<List<MetaField>>(MetaFieldsJson);
            set => MetaFieldsJson = value == null ? null : JsonConvert.SerializeObject(value);
        }
    }
}

namespace GALREVAN.Metadata.DbSqlServer
{
    public class MetadataSqlServerDbContext : DbContext
    {
        public MetadataSqlServerDbContext(DbContextOptions<MetadataSqlServerDbContext> options) : base(options)
        {
        }

        public DbSet<MetaClass> MetaClasses { get; set; }
    }
}

namespace GALREVAN.Metadata.Business
{
    public class MetaClassQueryModel : PaginationRequest
    {
    }

    public interface IMetaClassRepository
    {
        Task<Pagination<MetaClass>> GetAllAsync(Guid applicationId, MetaClassQueryModel queryModel);
        Task<IEnumerable<MetaClass>> SaveAsync(Guid applicationId, IEnumerable<MetaClass> metaClasses);
    }

    public interface IMetaClassService
    {
        Task<Pagination<MetaClass>> GetAllAsync(Guid applicationId, MetaClassQueryModel queryModel);
        Task<IEnumerable<MetaClass>> SaveAsync(Guid applicationId, IEnumerable<MetaClass> metaClasses);
    }

    public class MetaClassService : IMetaClassService
    {
        private readonly IMetaClassRepository _repository;

        public MetaClassService(IMetaClassRepository repository)
        {
            _repository = repository;
        }

        public Task<Pagination<MetaClass>> GetAllAsync(Guid applicationId, MetaClassQueryModel queryModel) => _repository.GetAllAsync(applicationId, queryModel);
        public Task<IEnumerable<MetaClass>> SaveAsync(Guid applicationId, IEnumerable<MetaClass> metaClasses) => _repository.SaveAsync(applicationId, metaClasses);
    }
}

namespace GALREVAN.Metadata.BusinessSqlServer.Implementations
{
    /// <summary>Meta classes in <see cref="MetadataSqlServerDbContext"/>; each application's list is cached.</summary>
    public class SqlMetaClassRepository : IMetaClassRepository
    {
        private readonly MetadataSqlServerDbContext _dbContext;
        private readonly ICacheService _cacheService;

        public SqlMetaClassRepository(MetadataSqlServerDbContext dbContext, ICacheService cacheService)
        {
            _dbContext = dbContext;
            _cacheService = cacheService;
        }

        protected static string CacheKey(Guid applicationId) => $"metaclass-{applicationId}";

        public virtual async Task<Pagination<MetaClass>> GetAllAsync(Guid applicationId, MetaClassQueryModel queryModel)
        {
            var all = await _cacheService.GetOrCreate(CacheKey(applicationId), async () =>
                await _dbContext.MetaClasses.AsNoTracking().Where(x => x.ApplicationId == applicationId && !x.IsDeleted).ToListAsync());
            return await all.AsQueryable().GetPagedAsync(queryModel, "Order ASC, Code ASC");
        }

        [Obsolete]
        public virtual async Task<MetaClass> SaveAsync(Guid applicationId, MetaClass metaClass)
        {
            return (await SaveAsync(applicationId, new[] { metaClass })).First();
        }

        /// <summary>Adds the classes, or updates those whose Id already exists in the application.</summary>
        [Obsolete]
        public virtual async Task<IEnumerable<MetaClass>> SaveAsync(Guid applicationId, IEnumerable<MetaClass> metaClasses)
        {
            var saved = new List<MetaClass>();
            foreach (var metaClass in metaClasses)
            {
                var existing = metaClass.Id == Guid.Empty ? null
                    : await _dbContext.MetaClasses.FirstOrDefaultAsync(x => x.Id == metaClass.Id && x.ApplicationId == applicationId);
                if (metaClass.Id == Guid.Empty) metaClass.Id = Guid.NewGuid();
                metaClass.ApplicationId = applicationId;
                saved.Add(await _dbContext.UpsertAsync(existing, metaClass, Guid.Empty));
            }
            await InvalidCache(applicationId);
            return saved;
        }

        /// <summary>Drops the cached meta classes of the application.</summary>
        protected virtual Task InvalidCache(Guid applicationId)
        {
            return _cacheService.RemoveAsync(CacheKey(applicationId));
        }
    }
}

namespace GALREVAN.Metadata.BusinessSqlServer
{
    public static class MetadataSqlServerServiceCollectionExtensions
    {
        /// <summary>Registers the metadata context (ConnectionStrings:MetadataSqlServerDbContext), repository and service.</summary>
        public static IServiceCollection RegisterMetadataSqlServerDbServiceComponents(this IServiceCollection services, IConfiguration configuration)
        {
            services.AddStandInSqliteDbContext<MetadataSqlServerDbContext>(configuration);
            services.TryAddScoped<IMetaClassRepository, SqlMetaClassRepository>();
            services.TryAddScoped<IMetaClassService, MetaClassService>();
            return services;
        }
    }
}

namespace GALREVAN.Metadata.Models.Query
{
    public class CompareModel
    {
        public string? FieldValues { get; set; }
        /// <summary>Comparison operator, e.g. "EQ".</summary>
        public string? FieldOperator { get; set; }
        /// <summary>TEXT, NUMBER, DATETIME or BOOLEAN.</summary>
        public string? DataType { get; set; }
    }

    public class MetadataFilterObject
    {
        public string? FieldName { get; set; }
        /// <summary>How the comparisons of this field combine: AND or OR.</summary>
        public string? LinkCombineOperators { get; set; }
        public List<CompareModel>? Compare { get; set; }
    }

    public class MetadataFilterQuery
    {
        /// <summary>How the filters of this query combine: AND or OR.</summary>
        public string? CombineOperators { get; set; }
        /// <summary>How this query combines with the queries before it: AND or OR.</summary>
        public string? LinkCombineOperators { get; set; }
        public List<MetadataFilterObject>? Filters { get; set; }
    }
}
