/*
 * Shipping route reads, saves and code checks, each scoped by an application ID. A save takes the
 * acting user's ID.
 */
using GALREVAN.ProductTraceability.Business.Models;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace GALREVAN.ProductTraceability.Business
{
    public interface IShippingRouteService
    {
        Task<ShippingRouteDatasResponseModel> GetAllAsync(Guid applicationId, ShippingRouteQueryModel queryModel);
        /// <summary>
        /// Takes several delivery order IDs at once and returns their routes in one list.
        /// </summary>
        Task<List<ShippingRouteResponseModel>> GetByDeliveryOrderIdsAsync(Guid applicationId, List<Guid> deliveryOrderIds);
        Task<ShippingRouteResponseModel> GetAsync(Guid applicationId, Guid id);
        Task<ShippingRouteResponseModel> SaveAsync(Guid applicationId, ShippingRouteModel model, Guid actorId);
        Task<bool> CheckCodeIsAvailableAsync(Guid applicationId, string shippingRouteCode);
    }
}
