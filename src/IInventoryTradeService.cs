/*
 * Inventory trade reads and writes, each scoped by application ID. Lookups by a related product
 * entity or packaging lot return lists, and a save takes the acting user's ID.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IInventoryTradeService
    {
        Task<InventoryTradeListResponseModel> GetAllAsync(Guid applicationId, InventoryTradeQueryModel queryModel);
        Task<List<InventoryTradeResponseModel>> GetByProductEntityIdAsync(Guid applicationId, Guid productEntityId);
        Task<List<InventoryTradeResponseModel>> GetByPackagingLotIdAsync(Guid applicationId, Guid packagingLotId);
        Task<InventoryTradeResponseModel> GetAsync(Guid applicationId, Guid id);
        Task<InventoryTradeResponseModel> SaveAsync(Guid applicationId, InventoryTradeModel model, Guid actorId);
        /// <summary>
        /// Checks a record code only within the given application.
        /// </summary>
        Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string recordCode);
    }
}
