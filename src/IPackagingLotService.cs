/*
 * Packaging lot operations for one application, plus a query that spans several applications. A
 * lot is found by ID, by its own code or by a product entity code, and a save takes the acting
 * user's ID.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IPackagingLotService
    {
        Task<PackagingLotListResponseModel> GetAllAsync(Guid applicationId, PackagingLotQueryModel queryModel);
        Task<PackagingLotListResponseModel> GetAllAppAsync(IEnumerable<Guid> applicationIds, PackagingLotQueryModel queryModel);
        /// <summary>
        /// Resolves a single lot from a product entity code rather than returning a list.
        /// </summary>
        Task<PackagingLotResponseModel> GetByProductEntityCodeAsync(Guid applicationId, string productEntityCode);
        Task<PackagingLotResponseModel> GetByPackagingLotCodeAsync(Guid applicationId, string packagingLotCode);
        Task<PackagingLotResponseModel> GetAsync(Guid applicationId, Guid id);
        Task<PackagingLotResponseModel> SaveAsync(Guid applicationId, PackagingLotModel model, Guid actorId);
        Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string packagingLotCode);
        Task<PackagingLotResponseModel> DeleteAsync(Guid applicationId, Guid id);
    }
}
