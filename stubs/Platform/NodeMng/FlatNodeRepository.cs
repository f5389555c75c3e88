// Stand-in for the maker's GALREVAN.NodeMng module (not available here).
using System.Data;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Business.ModelFactories.Metadata;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.DB;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Extensions;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities.Enums;
using Microsoft.Data.Sqlite;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.NodeMng.Business
{
    public interface IFlatNodeRepository
    {
        /// <summary>One page of the nodes of the given applications, with their metadata and ACL.</summary>
        Task<Pagination<NodeEntity>> GetAllAsync(IEnumerable<Guid> applicationIds, FlatNodeQueryModel queryModel);
    }

    /// <summary>Lists nodes across applications with SQL paging on the file management database.</summary>
    public class FlatNodeRepository : IFlatNodeRepository
    {
        protected const string NodeEntityTableName = "NodeEntities";
        protected const string MetadataEntityTableName = "MetadataEntities";
        protected const string AclItemEntityTableName = "ACLItemEntities";

        public FlatNodeRepository(FileMngDataContext dbContext, IDbConnectionStringResolver dbConnectionStringResolver, ICacheService cacheService,
            INodeCacheKeyBuilder nodeCacheKeyBuilder, IMetadataFactory metadataFactory, IACLItemRepository aclItemRepository, IMetadataRepository metadataRepository)
        {
            DbContext = dbContext;
            DbConnectionStringResolver = dbConnectionStringResolver;
            MetadataFactory = metadataFactory;
            AclItemRepository = aclItemRepository;
            MetadataRepository = metadataRepository;
        }

        protected FileMngDataContext DbContext { get; }
        protected IDbConnectionStringResolver DbConnectionStringResolver { get; }
        protected IMetadataFactory MetadataFactory { get; }
        protected IACLItemRepository AclItemRepository { get; }
        protected IMetadataRepository MetadataRepository { get; }

        public virtual async Task<Pagination<NodeEntity>> GetAllAsync(IEnumerable<Guid> applicationIds, FlatNodeQueryModel queryModel)
        {
            queryModel.PageSize ??= 20;
            queryModel.CurrentPage ??= 1;
            var conditions = new Dictionary<string, object>();
            var where = BuildQueryExpression(applicationIds, queryModel, conditions);
            var sort = BuildSortExpression(queryModel);
            using var conn = GetConnection(applicationIds.FirstOrDefault());
            var page = await conn.GetPagedAsync<NodeEntity>($"{NodeEntityTableName} n", BuildSelectAllColumns("n"), where, conditions,
                queryModel.CurrentPage.Value, queryModel.PageSize.Value, sort);
            await NodeDetails.AttachAsync(page.Content.ToList(), MetadataFactory, MetadataRepository, AclItemRepository);
            return page;
        }

        /// <summary>The WHERE condition (columns on alias n) for the query; parameter values are added to <paramref name="conditions"/>.</summary>
        protected virtual string BuildQueryExpression(IEnumerable<Guid> applicationIds, FlatNodeQueryModel queryModel, Dictionary<string, object> conditions)
        {
            var parts = new List<string> { "n.[IsDeleted] = 0", "n.[ApplicationId] IN @applicationIds" };
            conditions["applicationIds"] = applicationIds.Distinct().ToList();
            if (!string.IsNullOrEmpty(queryModel.Type))
            {
                parts.Add("n.[Type] = @type");
                conditions["type"] = queryModel.Type;
            }
            return string.Join(" AND ", parts);
        }

        /// <summary>ORDER BY of the query: the requested fields that are node columns (default newest first), then Id.</summary>
        protected virtual string BuildSortExpression(FlatNodeQueryModel queryModel)
        {
            var columns = NodeColumns();
            var items = queryModel.Sort.ParseSortItems()
                .Select(x => (Column: columns.FirstOrDefault(c => c.Equals(x.Field, StringComparison.OrdinalIgnoreCase)), x.Direction))
                .Where(x => x.Column != null)
                .Select(x => $"n.[{x.Column}] {(x.Direction == SortDirection.Desc ? "DESC" : "ASC")}")
                .ToList();
            if (items.Count == 0) items.Add("n.[CreatedOnDate] DESC");
            items.Add("n.[Id] ASC");
            return string.Join(", ", items);
        }

        /// <summary>An (unopened) connection to the file management database of the application.</summary>
        protected IDbConnection GetConnection(Guid applicationId)
        {
            var connectionString = DbConnectionStringResolver.GetConnectionString(applicationId, nameof(FileMngDataContext));
            FileMngDataContext.EnsureSchema(connectionString);
            return new SqliteConnection(connectionString);
        }

        /// <summary>The node columns as a SELECT list, e.g. "[Id], [ApplicationId], ..." (prefixed with the alias when given).</summary>
        protected string BuildSelectAllColumns(string? alias = null)
        {
            var prefix = string.IsNullOrEmpty(alias) ? string.Empty : alias + ".";
            return string.Join(", ", NodeColumns().Select(c => $"{prefix}[{c}]"));
        }

        private List<string> NodeColumns()
        {
            return DbContext.Model.FindEntityType(typeof(NodeEntity))!.GetProperties().Select(p => p.GetColumnName()).ToList();
        }
    }
}
