namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn vận đơn
    /// </summary>
    public class ShippingRouteQueryModel : BlockchainBaseQueryModel
    {
    }
}
