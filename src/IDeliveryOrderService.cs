/*
 * Delivery order reads and writes, each scoped by an application ID. Lookups by a related product
 * entity or packaging lot return lists, while a save records the acting user's ID.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IDeliveryOrderService
    {
        Task<DeliveryOrderListResponseModel> GetAllAsync(Guid applicationId, DeliveryOrderQueryModel queryModel);
        Task<List<DeliveryOrderResponseModel>> GetByProductEntityIdAsync(Guid applicationId, Guid productEntityId);
        Task<List<DeliveryOrderResponseModel>> GetByPackagingLotIdAsync(Guid applicationId, Guid packagingLotId);
        Task<DeliveryOrderResponseModel> GetAsync(Guid applicationId, Guid id);
        Task<DeliveryOrderResponseModel> SaveAsync(Guid applicationId, DeliveryOrderModel model, Guid actorId);
        /// <summary>
        /// The code check is limited to the given application ID.
        /// </summary>
        Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string deliveryOrderCode);
    }
}
