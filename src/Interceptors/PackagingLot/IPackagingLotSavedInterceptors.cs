using GALREVAN.Framework.Business;
using GALREVAN.ProductTraceability.Business.Models;

namespace GALREVAN.ProductTraceability.Business.Interceptors.PackagingLot
{
    /// <summary>
    /// Runs before a packaging lot record is saved.
    /// </summary>
    public interface IPackagingLotBeforeSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, PackagingLotModel oldPackagingLot, PackagingLotModel updatedPackagingLot, RequestUser actor);
    }

    /// <summary>
    /// Runs after a packaging lot record is saved.
    /// </summary>
    public interface IPackagingLotAfterSavedInterceptor
    {
        int Order { get; }

        Task Intercept(Guid applicationId, PackagingLotModel oldPackagingLot, PackagingLotModel updatedPackagingLot, RequestUser actor);
    }
}
