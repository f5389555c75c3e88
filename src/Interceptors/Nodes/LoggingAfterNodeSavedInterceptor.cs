/*
 * After a node is saved, records an ActionEvent.Save event through the logging service, keyed by
 * the updated node's id. Intercept forwards to Interceptor, which builds a function name from the
 * node type and a message saying whether the node was added or updated.
 */
using System;
using System.Text;
using System.Threading.Tasks;
using GALREVAN.FileManagementService.Business;
using GALREVAN.FileManagementService.Entities;
using GALREVAN.Framework.Business;
using System.Linq;
using GALREVAN.Framework.Logging;
using GALREVAN.Framework.Logging.Models.Enums;


namespace GALREVAN.ProductTraceability.Business.Interceptors.Nodes;

public class LoggingAfterNodeSavedInterceptor : INodeAfterSavedInterceptor
{
    private readonly ILoggingService _loggingService;
    public int Order { get; set; } = 5;
    public LoggingAfterNodeSavedInterceptor(
        ILoggingService loggingService) {
        _loggingService = loggingService;
    }
    public Task Intercept(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor) {
        return Interceptor(applicationId, oldNodeEntity, updatedNodeEntity, actor);
    }

    public async Task Interceptor(Guid applicationId, NodeEntity oldNodeEntity, NodeEntity updatedNodeEntity, RequestUser actor) {
        // Unknown or null types give null, which interpolates as empty, so funcName is then "Quản
        // lý " with a trailing space.
        var nodeType = CheckNodeTypeLogging(updatedNodeEntity.Type);
        var loggingMsg = BuildLoggingMsg(oldNodeEntity, updatedNodeEntity);
        var funcName = $"Quản lý {nodeType}";

        // The event is recorded as ActionEvent.Save for both adds and updates.
        await _loggingService.TrackEventAsync(applicationId, actor, funcName, ActionEvent.Save, nameof(NodeEntity)
           , updatedNodeEntity.Id.ToString(), loggingMsg);
    }

    #region Hàm phụ trợ loggingMng

    /// <summary>
    /// Add versus update is decided only by whether oldEntity is null; the new name goes in
    /// brackets, and a null name gives "[]". Subclasses can override the wording.
    /// </summary>
    protected virtual string BuildLoggingMsg(NodeEntity oldEntity, NodeEntity newEntity)
    {
        var stringBuilder = new StringBuilder();

        if (oldEntity == null)
        {
            stringBuilder.Append($"Thêm mới [{newEntity.Name}]");
        }
        else
        {
            stringBuilder.Append($"Cập nhật [{newEntity.Name}]");
        }
        return stringBuilder.ToString();
    }

    /// <summary>
    /// Same exact, case-sensitive mapping as in LoggingAfterNodeDeletedInterceptor; the two copies
    /// must be changed together.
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
    #endregion

}
