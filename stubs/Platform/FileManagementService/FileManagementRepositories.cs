// Stand-in for the maker's GALREVAN.FileManagementService repositories (not available here).
using System.Globalization;
using GALREVAN.FileManagementService.Business.ModelFactories.Metadata;
using GALREVAN.FileManagementService.DB;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities.Metadata;
using Microsoft.EntityFrameworkCore;
using Newtonsoft.Json;

namespace GALREVAN.FileManagementService.Common
{
    public interface INodeCacheKeyBuilder
    {
        string BuildNodeKey(Guid nodeId);
    }

    public class NodeCacheKeyBuilder : INodeCacheKeyBuilder
    {
        public string BuildNodeKey(Guid nodeId) => $"node-{nodeId}";
    }
}

namespace GALREVAN.FileManagementService.Business.ModelFactories.Metadata
{
    /// <summary>Converts between a node's meta fields and its stored metadata rows.</summary>
    public interface IMetadataFactory
    {
        /// <summary>The content fields of a node of meta content type <paramref name="metaContentType"/>; null when it has none.</summary>
        Task<List<MetaField>?> Create(Guid applicationId, string? metaContentType, IEnumerable<MetadataEntity> metadataEntities);
        List<MetaField> ConvertToMetaFields(IEnumerable<MetadataEntity> metadataEntities);
        List<MetadataEntity> ConvertToEntities(Guid applicationId, Guid nodeId, IEnumerable<MetaField>? metaFields, bool isMetadataContent);
    }

    public class MetadataFactory : IMetadataFactory
    {
        public Task<List<MetaField>?> Create(Guid applicationId, string? metaContentType, IEnumerable<MetadataEntity> metadataEntities)
        {
            var fields = ConvertToMetaFields(metadataEntities.Where(x => x.ApplicationId == applicationId));
            return Task.FromResult(fields.Count == 0 && string.IsNullOrEmpty(metaContentType) ? null : fields);
        }

        public List<MetaField> ConvertToMetaFields(IEnumerable<MetadataEntity> metadataEntities)
        {
            return metadataEntities.OrderBy(x => x.SortOrder).Select(x => new MetaField
            {
                FieldName = x.MetaFieldName,
                FieldValues = x.StringValue,
                FieldValueTexts = x.FieldValueTexts
            }).ToList();
        }

        public List<MetadataEntity> ConvertToEntities(Guid applicationId, Guid nodeId, IEnumerable<MetaField>? metaFields, bool isMetadataContent)
        {
            var order = 0;
            return (metaFields ?? Enumerable.Empty<MetaField>()).Where(x => x != null).Select(field =>
            {
                var value = field.FieldValues;
                var entity = new MetadataEntity
                {
                    Id = Guid.NewGuid(),
                    ApplicationId = applicationId,
                    NodeId = nodeId,
                    MetaFieldName = field.FieldName,
                    StringValue = value,
                    FieldValueTexts = field.FieldValueTexts,
                    IsMetadataContent = isMetadataContent,
                    SortOrder = order++,
                    MetadataJson = JsonConvert.SerializeObject(field),
                    FieldType = "TEXT"
                };
                if (bool.TryParse(value, out var b)) { entity.BooleanValue = b; entity.FieldType = "BOOLEAN"; }
                else if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out var d)) { entity.DoubleValue = d; entity.FieldType = "NUMBER"; }
                else if (Guid.TryParse(value, out var g)) { entity.GuidValue = g; entity.FieldType = "GUID"; }
                else if (DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var t)) { entity.DateTimeValue = t; entity.FieldType = "DATETIME"; }
                return entity;
            }).ToList();
        }
    }
}

namespace GALREVAN.FileManagementService.Business
{
    public interface IMetadataRepository
    {
        Task<List<MetadataEntity>> ListByNodeIdsAsync(IEnumerable<Guid> nodeIds);
    }

    public interface IACLItemRepository
    {
        Task<List<ACLItemEntity>> ListByNodeIdsAsync(IEnumerable<Guid> nodeIds);
    }

    public class SqlMetadataRepository : IMetadataRepository
    {
        private readonly FileMngDataContext _dbContext;
        public SqlMetadataRepository(FileMngDataContext dbContext) => _dbContext = dbContext;

        public async Task<List<MetadataEntity>> ListByNodeIdsAsync(IEnumerable<Guid> nodeIds)
        {
            var ids = nodeIds.Distinct().ToList();
            return await _dbContext.MetadataEntities.AsNoTracking().Where(x => ids.Contains(x.NodeId)).ToListAsync();
        }
    }

    public class SqlACLItemRepository : IACLItemRepository
    {
        private readonly FileMngDataContext _dbContext;
        public SqlACLItemRepository(FileMngDataContext dbContext) => _dbContext = dbContext;

        public async Task<List<ACLItemEntity>> ListByNodeIdsAsync(IEnumerable<Guid> nodeIds)
        {
            var ids = nodeIds.Distinct().ToList();
            return await _dbContext.ACLItemEntities.AsNoTracking().Where(x => ids.Contains(x.NodeId)).ToListAsync();
        }
    }

    internal static class NodeDetails
    {
        /// <summary>Attaches meta fields, content fields and ACL items to each node.</summary>
        public static async Task AttachAsync(IReadOnlyCollection<NodeEntity> nodes, IMetadataFactory factory,
            IMetadataRepository metadataRepository, IACLItemRepository aclItemRepository)
        {
            if (nodes.Count == 0) return;
            var ids = nodes.Select(x => x.Id).ToList();
            var metadata = await metadataRepository.ListByNodeIdsAsync(ids);
            var aclItems = await aclItemRepository.ListByNodeIdsAsync(ids);
            foreach (var node in nodes)
            {
                var own = metadata.Where(x => x.NodeId == node.Id && x.ApplicationId == node.ApplicationId).ToList();
                node.MetadataContentObj = await factory.Create(node.ApplicationId, node.MetaContentType, own.Where(x => x.IsMetadataContent));
                node.MetadataObj = factory.ConvertToMetaFields(own.Where(x => !x.IsMetadataContent));
                node.ACLObject = new ACLObject
                {
                    ObjectId = node.Id.ToString(),
                    ACLItems = aclItems.Where(x => x.NodeId == node.Id && x.ApplicationId == node.ApplicationId)
                        .Select(x => new ACLItem { ObjectId = x.ObjectId, ObjectCode = x.ObjectCode, ObjectName = x.ObjectName, ObjectType = x.ObjectType, AccessType = x.AccessType })
                        .ToList()
                };
            }
        }
    }

    public interface INodeRepository
    {
        /// <summary>The node with its metadata and ACL, or null.</summary>
        Task<NodeEntity?> FindAsync(Guid id);
        Task<Pagination<NodeEntity>> GetAllAsync(Guid applicationId, NodeQueryModel queryModel);
        /// <summary>Adds or updates the node and replaces its metadata and ACL rows.</summary>
        Task<NodeEntity> SaveAsync(Guid applicationId, NodeEntity node);
        /// <summary>Removes the node with its metadata and ACL rows; returns it, or null when not found.</summary>
        Task<NodeEntity?> DeleteAsync(Guid applicationId, Guid id);
    }

    public class SqlNodeRepository : INodeRepository
    {
        private readonly FileMngDataContext _dbContext;
        private readonly IMetadataFactory _metadataFactory;
        private readonly IMetadataRepository _metadataRepository;
        private readonly IACLItemRepository _aclItemRepository;

        public SqlNodeRepository(FileMngDataContext dbContext, IMetadataFactory metadataFactory, IMetadataRepository metadataRepository, IACLItemRepository aclItemRepository)
        {
            _dbContext = dbContext;
            _metadataFactory = metadataFactory;
            _metadataRepository = metadataRepository;
            _aclItemRepository = aclItemRepository;
        }

        public async Task<NodeEntity?> FindAsync(Guid id)
        {
            var node = await _dbContext.NodeEntities.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id);
            if (node != null) await AttachDetailsAsync(new[] { node });
            return node;
        }

        public async Task<Pagination<NodeEntity>> GetAllAsync(Guid applicationId, NodeQueryModel queryModel)
        {
            var query = _dbContext.NodeEntities.AsNoTracking().Where(x => x.ApplicationId == applicationId && !x.IsDeleted);
            if (!string.IsNullOrEmpty(queryModel.Type)) query = query.Where(x => x.Type == queryModel.Type);
            var page = await query.GetPagedAsync(queryModel, "CreatedOnDate DESC, Id ASC");
            await AttachDetailsAsync(page.Content.ToList());
            return page;
        }

        public async Task<NodeEntity> SaveAsync(Guid applicationId, NodeEntity node)
        {
            if (node.Id == Guid.Empty) node.Id = Guid.NewGuid();
            node.ApplicationId = applicationId;
            await using var transaction = await _dbContext.Database.BeginTransactionAsync();
            var existing = await _dbContext.NodeEntities.FirstOrDefaultAsync(x => x.Id == node.Id);
            if (existing == null) _dbContext.NodeEntities.Add(node);
            else _dbContext.Entry(existing).CurrentValues.SetValues(node);

            await _dbContext.MetadataEntities.Where(x => x.NodeId == node.Id).ExecuteDeleteAsync();
            await _dbContext.ACLItemEntities.Where(x => x.NodeId == node.Id).ExecuteDeleteAsync();
            _dbContext.MetadataEntities.AddRange(_metadataFactory.ConvertToEntities(applicationId, node.Id, node.MetadataObj, false));
            _dbContext.MetadataEntities.AddRange(_metadataFactory.ConvertToEntities(applicationId, node.Id, node.MetadataContentObj, true));
            _dbContext.ACLItemEntities.AddRange((node.ACLObject?.ACLItems ?? new List<ACLItem>()).Where(x => x != null).Select(x => new ACLItemEntity
            {
                Id = Guid.NewGuid(),
                ApplicationId = applicationId,
                NodeId = node.Id,
                ObjectId = x.ObjectId,
                ObjectCode = x.ObjectCode,
                ObjectName = x.ObjectName,
                ObjectType = x.ObjectType,
                AccessType = x.AccessType
            }));
            await _dbContext.SaveChangesAsync();
            await transaction.CommitAsync();
            _dbContext.ChangeTracker.Clear();
            if (node.ACLObject != null) node.ACLObject.ObjectId = node.Id.ToString();
            return node;
        }

        public async Task<NodeEntity?> DeleteAsync(Guid applicationId, Guid id)
        {
            var node = await _dbContext.NodeEntities.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id && x.ApplicationId == applicationId);
            if (node == null) return null;
            await AttachDetailsAsync(new[] { node });
            await using var transaction = await _dbContext.Database.BeginTransactionAsync();
            await _dbContext.MetadataEntities.Where(x => x.NodeId == id).ExecuteDeleteAsync();
            await _dbContext.ACLItemEntities.Where(x => x.NodeId == id).ExecuteDeleteAsync();
            await _dbContext.NodeEntities.Where(x => x.Id == id).ExecuteDeleteAsync();
            await transaction.CommitAsync();
            return node;
        }

        private Task AttachDetailsAsync(IReadOnlyCollection<NodeEntity> nodes) =>
            NodeDetails.AttachAsync(nodes, _metadataFactory, _metadataRepository, _aclItemRepository);
    }

    public interface IFileRepository
    {
        Task<FileEntity?> FindAsync(Guid applicationId, Guid id);
        Task<FileEntity> SaveAsync(Guid applicationId, FileEntity file);
        /// <summary>Removes the file row and its content on disk; returns it, or null when not found.</summary>
        Task<FileEntity?> DeleteAsync(Guid applicationId, Guid id);
    }

    public class SqlFileRepository : IFileRepository
    {
        private readonly FileMngDataContext _dbContext;
        private readonly IDbConnectionStringResolver _dbConnectionStringResolver;
        private readonly ICacheService _cacheService;

        public SqlFileRepository(FileMngDataContext dbContext, IDbConnectionStringResolver dbConnectionStringResolver, ICacheService cacheService)
        {
            _dbContext = dbContext;
            _dbConnectionStringResolver = dbConnectionStringResolver;
            _cacheService = cacheService;
        }

        /// <summary>Points the context at the application's database (ConnectionStrings:FileMngDataContext[_{applicationId}]).</summary>
        protected void ChangeDatabase(Guid applicationId)
        {
            var connectionString = _dbConnectionStringResolver.GetConnectionString(applicationId, nameof(FileMngDataContext));
            if (connectionString == _dbContext.Database.GetConnectionString()) return;
            FileMngDataContext.EnsureSchema(connectionString);
            _dbContext.Database.SetConnectionString(connectionString);
        }

        protected string BuildCacheKey(Guid applicationId, Guid id) => $"sfile-{applicationId}-{id}";

        public virtual async Task<FileEntity?> FindAsync(Guid applicationId, Guid id)
        {
            ChangeDatabase(applicationId);
            return await _dbContext.FileEntities.AsNoTracking().FirstOrDefaultAsync(x => x.Id == id && x.ApplicationId == applicationId);
        }

        public virtual async Task<FileEntity> SaveAsync(Guid applicationId, FileEntity file)
        {
            ChangeDatabase(applicationId);
            if (file.Id == Guid.Empty) file.Id = Guid.NewGuid();
            file.ApplicationId = applicationId;
            var existing = await _dbContext.FileEntities.FirstOrDefaultAsync(x => x.Id == file.Id);
            if (existing == null) _dbContext.FileEntities.Add(file);
            else _dbContext.Entry(existing).CurrentValues.SetValues(file);
            await _dbContext.SaveChangesAsync();
            _dbContext.ChangeTracker.Clear();
            await _cacheService.RemoveAsync(BuildCacheKey(applicationId, file.Id));
            return file;
        }

        public virtual async Task<FileEntity?> DeleteAsync(Guid applicationId, Guid id)
        {
            ChangeDatabase(applicationId);
            var file = await _dbContext.FileEntities.FirstOrDefaultAsync(x => x.Id == id && x.ApplicationId == applicationId);
            if (file == null) return null;
            _dbContext.FileEntities.Remove(file);
            await _dbContext.SaveChangesAsync();
            if (!string.IsNullOrEmpty(file.PhysicalPath) && File.Exists(file.PhysicalPath)) File.Delete(file.PhysicalPath);
            await _cacheService.RemoveAsync(BuildCacheKey(applicationId, id));
            return file;
        }
    }
}
