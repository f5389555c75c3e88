/*
 * After a node is deleted, records a delete event (ActionEvent.XoaDuLieu) through the logging
 * service, keyed by the node's id. The message names the node, and the function name is built from
 * its type. Intercept only forwards to Interceptor.
 */
using System.Threading.Tasks;
using System;
using GALREVAN.FileManagementService.Business.Nodes.Interceptors;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;

namespace GALREVAN.ProductTraceability.Business.Interceptors.Nodes
{
    public class LoggingAfterNodeDeletedInterceptor : INodeAfterDeletedInterceptor
    {
        private readonly ILoggingService _loggingService;
        public int Order { get; set; } = 3;
        public LoggingAfterNodeDeletedInterceptor(
            ILoggingService loggingService) {
            _loggingService = loggingService;
        }
        public Task Intercept(Guid applicationId, NodeEntity deletedNode, RequestUser actor)
        {
            return Interceptor(applicationId, deletedNode, actor);
        }

        public async Task Interceptor(Guid applicationId, NodeEntity deletedNode, RequestUser actor) {
            // Only "enterprise" and "craft-village-information" map to a label. Any other type,
            // including null, gives null, which interpolates as empty, so funcName becomes "Quản
            // lý " with a trailing space.
            var nodeType = CheckNodeTypeLogging(deletedNode.Type);
            var loggingMsg = $"Xóa [{deletedNode.Name}]";
            var funcName = $"Quản lý {nodeType}";

            // nameof(NodeEntity) plus the node id as a string identify the deleted record in the
            // log.
            await _loggingService.TrackEventAsync(applicationId, actor, funcName, ActionEvent.XoaDuLieu, nameof(NodeEntity)
               , deletedNode.Id.ToString(), loggingMsg);
        }

        /// <summary>
        /// Exact, case-sensitive match; LoggingAfterNodeSavedInterceptor holds the same mapping, so
        /// both must change together.
        /// </summary>
        public static string CheckNodeTypeLogging(string type)
        {
            switch (type)
            {
                case "enterprise":
                    return "đăng ký tài khoản";
                case "craft-village-information":
                    return "làng nghề";
                default:
                    return null;
            }
        }
    }
}
