using GALREVAN.ProductTraceability.Entities;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến "ExecutionWorkTypeId" của "InventoryTrade", dùng để khai báo các trường được truyền dưới dạng query (?info.executionWorkTypeEnum= {số....})
    /// </summary>
    public class InventoryTradeExecutionWorkTypeEnumQueryCustomModel
    {
        /// <summary>
        /// Truy vấn điều kiện "=" của "ExecutionWorkTypeId" ở "InventoryTrade"
        /// </summary>
        [JsonPropertyName("info.executionWorkTypeEnum")]
        public QueryCustomEqualCondition<int> ExecutionWorkTypeEnum { get; set; }
    }
}
