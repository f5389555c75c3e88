/*
 * Returns one page of nodes in two passes. A paged query fetches only the Id and ApplicationId of
 * the nodes that match the filter. A batched query then loads the full node rows, their metadata
 * rows and their ACL rows for those Ids. BuildNodeEntities attaches the metadata and ACL rows to
 * each node. The sort expression runs once in SQL to choose the page and again in memory to order
 * the loaded nodes.
 */
using Dapper;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Business.ModelFactories.Metadata;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.DB;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.Common.Extensions;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.Entities;
using GALREVAN.Framework.Entities.Interfaces;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.NodeMng.Business;
using System.Data;
using GALREVAN.Framework.Common;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.Weltefen.Business.Nodes
{
    public class ProductTraceabilityFlatNodeV2Repository : FlatNodeRepository
    {
        public ProductTraceabilityFlatNodeV2Repository(
            FileMngDataContext dbContext,
            IDbConnectionStringResolver dbConnectionStringResolver,
            ICacheService cacheService,
            INodeCacheKeyBuilder nodeCacheKeyBuilder,
            IMetadataFactory metadataFactory,
            IACLItemRepository aclItemRepository,
            IMetadataRepository metadataRepository) : base(dbContext, dbConnectionStringResolver
                , cacheService, nodeCacheKeyBuilder, metadataFactory, aclItemRepository, metadataRepository)
        {
        }

        public override async Task<Pagination<NodeEntity>> GetAllAsync(IEnumerable<Guid> applicationIds, FlatNodeQueryModel queryModel)
        {
            // Missing paging values default to page 1 of size 20. The caller's query model is
            // changed in place.
            queryModel.PageSize ??= 20;
            queryModel.CurrentPage ??= 1;

            // BuildQueryExpression fills this dictionary with the parameter values its WHERE text
            // refers to, so both must go to GetPagedAsync together.
            var conditions = new Dictionary<string, object>();
            var query = $"{NodeEntityTableName} n";

            var whereExpression = BuildQueryExpression(applicationIds, queryModel, conditions);

            var sortExpression = BuildSortExpression(queryModel);

            // The connection is picked by the first application id, and First throws on an empty
            // sequence.
            using (var conn = GetConnection(applicationIds.First()))
            {
                // Only the two key columns are paged here, so the filter and count query stay
                // narrow; full rows are loaded afterwards by Id.
                var paged = await conn.GetPagedAsync<BaseIdEntity>(
                    query,
                    "n.[Id],n.[ApplicationId]",
                    whereExpression,
                    conditions,
                    queryModel.CurrentPage.Value,
                    queryModel.PageSize.Value,
                    sortExpression);

                // The IN query does not keep the page order, so the loaded nodes are sorted again.
                // For example, page 2 of size 20 yields the Ids of rows 21–40, and these are
                // reordered the same way before being returned with the paged totals.
                return new Pagination<NodeEntity>(
                        (await ListByIdsV2Async(applicationIds, paged.Content.Select(x => x.Id))).AsQueryable().ApplySorting(sortExpression),
                        paged.TotalRecords,
                        paged.CurrentPage,
                        paged.PageSize);
            }
        }

        private async Task<IEnumerable<NodeEntity>> ListByIdsV2Async(IEnumerable<Guid> applicationIds, IEnumerable<Guid> nodeIds)
        {
            // The three statements run as one batch, and BuildNodeEntities reads their result sets
            // in this exact order: nodes, then metadata, then ACL items. Dapper expands @nodeIds
            // into one parameter per Id.
            var sql = $@"
SELECT {BuildSelectAllColumns()}
FROM {NodeEntityTableName}
WHERE 
    [Id] IN @nodeIds;

SELECT
      [Id]
    , [ApplicationId]
    , [MetaFieldName]
    , [FieldType]
    , [IsCultureSpecific]
    , [LanguageName]
    , [BooleanValue]
    , [DoubleValue]
    , [DateTimeValue]
    , [StringValue]
    , [GuidValue]
    , [IsMetadataContent]
    , [FieldSelectionValueJson]
    , [FieldValueTexts]
    , [NodeId]
    , [SortOrder]
    , [MetadataJson]
FROM [{MetadataEntityTableName}]
WHERE
    [NodeId] IN @nodeIds;
SELECT
      [Id]
    , [ApplicationId]
    , [ObjectId]
    , [ObjectCode]
    , [ObjectName]
    , [ObjectType]
    , [AccessType]
    , [NodeId]
FROM [{AclItemEntityTableName}]
WHERE
    [NodeId] IN @nodeIds;
";
            using (var conn = GetConnection(applicationIds.FirstOrDefault()))
            {
                var gridReader = await conn
                    .QueryMultipleAsync(sql, param: new
                    {
                        nodeIds,
                        applicationIds

                    });

                // Passing null makes BuildNodeEntities take the application ids from the loaded
                // node rows.
                var nodes = await BuildNodeEntities(null, gridReader);

                return nodes;
            }
        }

        /// <summary>
        /// Reads the node, metadata and ACL result sets in that order and attaches each node's rows
        /// to it, matching on both ApplicationId and NodeId. The node list it returns is the same
        /// one it reads, so the ids left out of applicationIds get no metadata or ACL data.
        /// </summary>
        protected async Task<IEnumerable<NodeEntity>> BuildNodeEntities(IEnumerable<Guid>? applicationIds,
            SqlMapper.GridReader gridReader)
        {
            var nodeEntities = await gridReader.ReadAsync<NodeEntity>();
            var metaDataEntities = await gridReader.ReadAsync<MetadataEntity>();
            var aclItemEntities = await gridReader.ReadAsync<ACLItemEntity>();

            var appIds = nodeEntities.Select(x => x.ApplicationId).Distinct();
            // When applicationIds is null, the distinct ids of the loaded nodes are used. For
            // example, nodes from applications A, A and B give the groups A and B.
            var ids = applicationIds ?? appIds;
            foreach (var applicationId in ids)
            {
                var applicationNodes = nodeEntities.Where(x => x.ApplicationId == applicationId);
                foreach (var node in applicationNodes)
                {
                    // Rows flagged IsMetadataContent build the typed content object for the node's
                    // MetaContentType. The other rows become plain meta fields below.
                    node.MetadataContentObj = await MetadataFactory.Create(applicationId, node.MetaContentType, metaDataEntities.Where(x =>
                             x.ApplicationId == applicationId && x.NodeId == node.Id && x.IsMetadataContent));

                    var metaFields = MetadataFactory.ConvertToMetaFields(metaDataEntities.Where(x =>
                             x.ApplicationId == applicationId && x.NodeId == node.Id && !x.IsMetadataContent));

                    node.MetadataObj = metaFields;

                    var aclObj = ConvertToACLObject(node, aclItemEntities.Where(x =>
                             x.ApplicationId == applicationId && x.NodeId == node.Id));
                    node.ACLObject = aclObj;
                }
            }

            return nodeEntities;
        }

        /// <summary>
        /// Builds the node's ACL view. The node Id becomes ObjectId as a string, and only the
        /// access fields of each row are copied. ToList materialises the items, so the object keeps
        /// no deferred query.
        /// </summary>
        private ACLObject ConvertToACLObject(IIdEntity entity, IEnumerable<ACLItemEntity> aclItemEntities)
        {
            var ret = new ACLObject()
            {
                ObjectId = entity.Id.ToString(),
                ACLItems = aclItemEntities.Select(acl => new ACLItem()
                {
                    AccessType = acl.AccessType,
                    ObjectCode = acl.ObjectCode,
                    ObjectId = acl.ObjectId,
                    ObjectName = acl.ObjectName,
                    ObjectType = acl.ObjectType,
                }).ToList()
            };

            return ret;
        }
    }
}
