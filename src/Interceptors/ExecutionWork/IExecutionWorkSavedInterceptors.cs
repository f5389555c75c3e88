using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork
{
    /// <summary>
    /// Runs before an execution work record is saved.
    /// </summary>
    public interface IExecutionWorkBeforeSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, ExecutionWorkModel oldExecutionWork, ExecutionWorkModel updatedExecutionWork, RequestUser actor);
    }

    /// <summary>
    /// Runs after an execution work record is saved.
    /// </summary>
    public interface IExecutionWorkAfterSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, ExecutionWorkModel oldExecutionWork, ExecutionWorkModel updatedExecutionWork, RequestUser actor);
    }
}
