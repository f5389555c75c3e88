using GALREVAN.ProductTraceability.Entities;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model custom phản hồi thông tin vận đơn
    /// </summary>
    public class ShippingRouteResponseModel : BlockchainDataResponseModel<ShippingRouteModel>
    {
    }
}
