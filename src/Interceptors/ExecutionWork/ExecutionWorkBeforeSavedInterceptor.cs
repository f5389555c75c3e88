/*
 * Before an execution work is saved, does nothing: Intercept returns an already completed task,
 * and Order stays at its default of zero.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business.Interceptors.ExecutionWork
{
    public class ExecutionWorkBeforeSavedInterceptor : IExecutionWorkBeforeSavedInterceptor
    {
        public int Order { get; set; }

        public Task Intercept(Guid applicationId, ExecutionWorkModel oldExecutionWork, ExecutionWorkModel updatedExecutionWork, RequestUser actor)
        {
            return Task.CompletedTask;
        }
    }
}
