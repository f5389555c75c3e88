/*
 * Before a packaging lot is saved, does nothing: Intercept returns an already completed task, and
 * Order stays at its default of zero.
 */
using GALREVAN.Framework.Business;
using GALREVAN.Framework.Business.Interceptors;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business.Interceptors.PackagingLot
{
    public class PackagingLotBeforeSavedInterceptor : IPackagingLotBeforeSavedInterceptor
    {
        public int Order { get; set; }

        public Task Intercept(Guid applicationId, PackagingLotModel oldPackagingLot, PackagingLotModel updatedPackagingLot, RequestUser actor)
        {
            return Task.CompletedTask;
        }
    }
}
