// Stand-in for the maker's GALREVAN.FileManagementService services and node interceptors (not available here).
using GALREVAN.FileManagementService.Business.Nodes.Interceptors;
using GALREVAN.FileManagementService.Business.Permissions;
using GALREVAN.FileManagementService.Common;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.FileManagementService.Entities.Enums;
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
    /// <summary>Decides whether a user may change or delete a node.</summary>
    public interface IPermissionValidatorResolver
    {
        Task<bool> CanWriteAsync(Guid applicationId, NodeEntity node, RequestUser actor);
    }

    /// <summary>
    /// A node without ACL items is open to everyone; otherwise its creator and users holding a role whose
    /// code (or id) is in the ACL may write it.
    /// </summary>
    public class AclPermissionValidatorResolver : IPermissionValidatorResolver
    {
        public Task<bool> CanWriteAsync(Guid applicationId, NodeEntity node, RequestUser actor)
        {
            var items = node.ACLObject?.ACLItems ?? new List<ACLItem>();
            if (items.Count == 0) return Task.FromResult(true);
            if (actor == null) return Task.FromResult(false);
            if (node.CreatedByUserId.HasValue && node.CreatedByUserId == actor.UserId) return Task.FromResult(true);
            var roles = actor.ListRoles ?? new List<string>();
            var userId = actor.UserId.ToString();
            return Task.FromResult(items.Any(x => string.Equals(x.ObjectId, userId, StringComparison.OrdinalIgnoreCase)
                || roles.Any(r => string.Equals(r, x.ObjectCode, StringComparison.OrdinalIgnoreCase) || string.Equals(r, x.ObjectId, StringComparison.OrdinalIgnoreCase))));
        }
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
        /// <summary>Stores <paramref name="content"/> as a file under FileSettings:RootFolder and adds a file node (type F) for it.</summary>
        Task<NodeFullResponseModel?> UploadFileAsync(Guid applicationId, Guid? parentId, string fileName, Stream content, RequestUser actor, string? contentType = null);
        /// <summary>Deletes a node and, for a file node, its stored file; null when the node does not exist.</summary>
        Task<NodeFullResponseModel?> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor);
    }

    public class NodeBaseService : INodeBaseService
    {
        private readonly FileSettings _fileSettings;
        private readonly INodeService _nodeService;
        private readonly IFileRepository _fileRepository;
        private readonly IPermissionValidatorResolver _permissionValidatorResolver;

        public NodeBaseService(FileSettings fileSettings, INodeService nodeService, INodeRepository nodeRepository,
            IFileRepository fileRepository, IPermissionValidatorResolver permissionValidatorResolver)
        {
            _fileSettings = fileSettings;
            _nodeService = nodeService;
            _fileRepository = fileRepository;
            _permissionValidatorResolver = permissionValidatorResolver;
        }

        public virtual async Task<NodeFullResponseModel?> UploadFileAsync(Guid applicationId, Guid? parentId, string fileName, Stream content, RequestUser actor, string? contentType = null)
        {
            var fileId = Guid.NewGuid();
            var folder = Path.Combine(Path.GetFullPath(_fileSettings.RootFolder), applicationId.ToString());
            Directory.CreateDirectory(folder);
            var path = Path.Combine(folder, fileId + Path.GetExtension(fileName));
            await using (var stream = File.Create(path))
            {
                await content.CopyToAsync(stream);
            }

            var file = new FileEntity
            {
                Id = fileId,
                FileName = Path.GetFileName(fileName),
                ContentType = contentType,
                Size = new FileInfo(path).Length,
                PhysicalPath = path
            };
            file.CreateTracking(actor?.UserId ?? Guid.Empty);
            await _fileRepository.SaveAsync(applicationId, file);

            var node = new NodeEntity
            {
                Id = fileId,
                ParentId = parentId,
                Name = file.FileName,
                NodeTypeObj = NodeTypeEnum.F,
                RelatedFileId = fileId
            };
            node = await _nodeService.SaveAsync(applicationId, node, actor!);
            return await ConvertToNodeResponseModel(applicationId, node, actor!, true);
        }

        public virtual async Task<NodeFullResponseModel?> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor)
        {
            var node = await _nodeService.FindAsync(nodeId);
            if (node == null || node.ApplicationId != applicationId) return null;
            var deleted = await _nodeService.DeleteAsync(applicationId, nodeId, actor);
            if (deleted.NodeTypeObj == NodeTypeEnum.F)
                await _fileRepository.DeleteAsync(applicationId, deleted.RelatedFileId ?? deleted.Id);
            return await ConvertToNodeResponseModel(applicationId, deleted, actor, false);
        }

        /// <summary>The response model of a node; with <paramref name="includeFile"/>, the stored file's name, type and size.</summary>
        protected virtual async Task<NodeFullResponseModel?> ConvertToNodeResponseModel(Guid applicationId, NodeEntity node, RequestUser actor, bool includeFile)
        {
            if (node == null) return null;
            var model = new NodeFullResponseModel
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
                LastModifiedOnDate = node.LastModifiedOnDate,
                CanWrite = await _permissionValidatorResolver.CanWriteAsync(applicationId, node, actor)
            };
            if (includeFile && node.NodeTypeObj == NodeTypeEnum.F)
            {
                var file = await _fileRepository.FindAsync(applicationId, node.RelatedFileId ?? node.Id);
                if (file != null)
                {
                    model.FileName = file.FileName;
                    model.ContentType = file.ContentType;
                    model.FileSize = file.Size;
                }
            }
            return model;
        }
    }
}
