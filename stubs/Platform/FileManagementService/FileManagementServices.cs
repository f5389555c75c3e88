// Stand-in for the maker's GALREVAN.FileManagementService services and node interceptors (not available here).
using GALREVAN.FileManagementService.Business.Nodes.Interceptors;
using GALREVAN.FileManagementService.Business.Permissions;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.Framework.Business.Interface;
using GALREVAN.Framework.Cache;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Exceptions;
using GALREVAN.Framework.DB;
using Microsoft.Extensions.DependencyInjection;
using Newtonsoft.Json;

namespace GALREVAN.FileManagementService.Business.Nodes.Interceptors
{
    /// <summary>Runs after a node has been deleted.</summary>
    public interface INodeAfterDeletedInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, NodeEntity deletedNode, RequestUser actor);
    }
}

namespace GALREVAN.FileManagementService.Business.Permissions
{
    public interface IPermissionValidatorResolver
    {
    }

    public class PermissionValidatorResolver : IPermissionValidatorResolver
    {
    }
}

namespace GALREVAN.FileManagementService.Business
{
    /// <summary>Runs before a node is stored; <c>oldNodeEntity</c> is null for a new node.</summary>
    public interface INodeBeforeSavedInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor);
    }

    /// <summary>Runs after a node is stored; <c>oldNodeEntity</c> is null for a new node.</summary>
    public interface INodeAfterSavedInterceptor : IOrderedInterceptor
    {
        Task Intercept(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor);
    }

    public interface INodeService
    {
        Task<NodeEntity?> FindAsync(Guid nodeId);
        Task<Pagination<NodeEntity>> GetAllAsync(Guid applicationId, NodeQueryModel queryModel);
        /// <summary>Adds or updates a node on behalf of <paramref name="actor"/>, running the save interceptors.</summary>
        Task<NodeEntity> SaveAsync(Guid applicationId, NodeEntity node, RequestUser actor);
        /// <summary>Deletes a node and runs the delete interceptors; throws when it does not exist.</summary>
        Task<NodeEntity> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor);
    }

    public class NodeService : INodeService
    {
        private readonly INodeRepository _nodeRepository;
        private readonly ICacheService _cacheService;
        private readonly INodeCacheKeyBuilder _cacheKeyBuilder;
        private readonly IServiceProvider _serviceProvider;

        public NodeService(INodeRepository nodeRepository, ICacheService cacheService, INodeCacheKeyBuilder cacheKeyBuilder, IServiceProvider serviceProvider)
        {
            _nodeRepository = nodeRepository;
            _cacheService = cacheService;
            _cacheKeyBuilder = cacheKeyBuilder;
            _serviceProvider = serviceProvider;
        }

        public async Task<NodeEntity?> FindAsync(Guid nodeId)
        {
            var node = await _cacheService.GetOrCreate(_cacheKeyBuilder.BuildNodeKey(nodeId), () => _nodeRepository.FindAsync(nodeId));
            return node == null ? null : JsonConvert.DeserializeObject<NodeEntity>(JsonConvert.SerializeObject(node));
        }

        public Task<Pagination<NodeEntity>> GetAllAsync(Guid applicationId, NodeQueryModel queryModel)
        {
            return _nodeRepository.GetAllAsync(applicationId, queryModel);
        }

        public async Task<NodeEntity> SaveAsync(Guid applicationId, NodeEntity node, RequestUser actor)
        {
            var old = node.Id == Guid.Empty ? null : await _nodeRepository.FindAsync(node.Id);
            if (node.Id == Guid.Empty) node.Id = Guid.NewGuid();
            node.ApplicationId = applicationId;
            node.TrackChange(old, actor?.UserId ?? Guid.Empty);

            await _serviceProvider.GetServices<INodeBeforeSavedInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, old!, node, actor!));
            var saved = await _nodeRepository.SaveAsync(applicationId, node);
            await _cacheService.RemoveAsync(_cacheKeyBuilder.BuildNodeKey(saved.Id));
            await _serviceProvider.GetServices<INodeAfterSavedInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, old!, saved, actor!));
            return saved;
        }

        public async Task<NodeEntity> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor)
        {
            var deleted = await _nodeRepository.DeleteAsync(applicationId, nodeId) ?? throw new BusinessException("NodeNotFound");
            await _cacheService.RemoveAsync(_cacheKeyBuilder.BuildNodeKey(nodeId));
            await _serviceProvider.GetServices<INodeAfterDeletedInterceptor>().RunInOrderAsync(x => x.Intercept(applicationId, deleted, actor));
            return deleted;
        }
    }

    public interface INodeBaseService
    {
        /// <summary>Deletes a node.</summary>
        Task<NodeFullResponseModel?> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor);
    }

    public class NodeBaseService : INodeBaseService
    {
        private readonly INodeService _nodeService;

        public NodeBaseService(FileSettings fileSettings, INodeService nodeService, INodeRepository nodeRepository,
            IFileRepository fileRepository, IPermissionValidatorResolver permissionValidatorResolver)
        {
            _nodeService = nodeService;
        }

        public virtual async Task<NodeFullResponseModel?> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor)
            => await ConvertToNodeResponseModel(applicationId, await _nodeService.DeleteAsync(applicationId, nodeId, actor), actor, false);

        protected virtual Task<NodeFullResponseModel?> ConvertToNodeResponseModel(Guid applicationId, NodeEntity node, RequestUser actor, bool includeFile)
        {
            return Task.FromResult(node == null ? null : new NodeFullResponseModel
            {
                Id = node.Id,
                ApplicationId = node.ApplicationId,
                ParentId = node.ParentId,
                Name = node.Name,
                Code = node.Code,
                Type = node.Type,
                NodeType = node.NodeType,
                MetaContentType = node.MetaContentType,
                RelatedFileId = node.RelatedFileId,
                MetadataObj = node.MetadataObj,
                MetadataContentObj = node.MetadataContentObj,
                ACLObject = node.ACLObject,
                CreatedByUserId = node.CreatedByUserId,
                CreatedOnDate = node.CreatedOnDate,
                LastModifiedOnDate = node.LastModifiedOnDate
            });
        }
    }
}
