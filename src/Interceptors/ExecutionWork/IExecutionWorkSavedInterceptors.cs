using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork
{
    /// <summary>
    /// Runs before a ExecutionWork record is saved, in ascending Order.
    /// </summary>
    public interface IExecutionWorkBeforeSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, ExecutionWorkModel oldNodeEntity, ExecutionWorkModel updatedNodeEntity, RequestUser actor);
    }

    /// <summary>
    /// Runs after a ExecutionWork record is saved, in ascending Order.
    /// </summary>
    public interface IExecutionWorkAfterSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, ExecutionWorkModel oldNodeEntity, ExecutionWorkModel updatedNodeEntity, RequestUser actor);
    }
}
