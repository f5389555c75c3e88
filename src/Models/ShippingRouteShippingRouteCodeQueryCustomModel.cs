using GALREVAN.ProductTraceability.Entities;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến "ShippingRouteCode" của "ShippingRoute", dùng để khai báo các trường được truyền dưới dạng query (?info.shippingRouteCode= {string}....)
    /// </summary>
    public class ShippingRouteShippingRouteCodeQueryCustomModel<T>
    {
        /// <summary>
        /// Mã vận đơn
        /// </summary>
        [JsonPropertyName("info.shippingRouteCode")]
        public T ShippingRouteCode { get; set; }
    }
}
