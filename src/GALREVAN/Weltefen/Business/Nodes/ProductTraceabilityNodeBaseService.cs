/*
 * Replaces node deletion so that removing a file-type node also removes its stored file record.
 * The node is first looked up to confirm it exists and read its type. The node service then
 * deletes it under the node's own application id. For type F, the file record is removed by
 * RelatedFileId, or by the node Id when that is null. The deleted node is then turned into the
 * response model.
 */
using GALREVAN.FileManagementService.Business.Permissions;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities.Enums;
using GALREVAN.FileManagementService.Models;
using GALREVAN.Framework.Business;
using SendGrid.Helpers.Errors.Model;

namespace GALREVAN.Weltefen.Business.Nodes
{
    public class ProductTraceabilityNodeBaseService : NodeBaseService, INodeBaseService
    {
        private readonly INodeService _nodeService;
        private readonly IFileRepository _fileRepository;

        public ProductTraceabilityNodeBaseService(
            FileSettings fileSettings,
            INodeService nodeService,
            INodeRepository nodeRepository,
            IFileRepository fileRepository,
            IPermissionValidatorResolver permissionValidatorResolver) : base(fileSettings, nodeService, nodeRepository, fileRepository, permissionValidatorResolver)
        {
            _nodeService = nodeService;
            _fileRepository = fileRepository;
        }

        public override async Task<NodeFullResponseModel?> DeleteAsync(Guid applicationId, Guid nodeId, RequestUser actor)
        {
            // The lookup happens before deletion because the node type and application id are
            // needed afterwards.
            var currentNode = await _nodeService.FindAsync(nodeId);
            if (currentNode == null)
            {
                throw new NotFoundException("NodeNotFound");
            }
            var deletedNode = await _nodeService.DeleteAsync(currentNode.ApplicationId, nodeId, actor);
            // The type comes from the node as read before deletion, not from the deleted result.
            if (currentNode.NodeTypeObj == NodeTypeEnum.F)
            {
                if (deletedNode.RelatedFileId != null)
                {
                    await _fileRepository.DeleteAsync(applicationId, deletedNode.RelatedFileId.Value);
                }
                else await _fileRepository.DeleteAsync(applicationId, deletedNode.Id);
            }
            return await ConvertToNodeResponseModel(applicationId, deletedNode, actor, false);
        }
    }
}
