using GALREVAN.ProductTraceability.Entities;
using System;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến "WarehouseId" của "InventoryTrade", dùng để khai báo các trường được truyền dưới dạng query (?info.warehouseId= {số....})
    /// </summary>
    public class InventoryTradeWarehouseIdQueryCustomModel
    {
        /// <summary>
        /// Truy vấn điều kiện "=" của "WarehouseId" ở "InventoryTrade"
        /// </summary>
        [JsonPropertyName("info.warehouseId")]
        public QueryCustomEqualCondition<Guid> WarehouseId { get; set; }
    }
}
