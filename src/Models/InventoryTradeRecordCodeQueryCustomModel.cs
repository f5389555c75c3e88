using GALREVAN.ProductTraceability.Entities;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến mã hồ sơ giao dịch kho, dùng để khai báo các trường được truyền dưới dạng query (?info.recordCode= {string}....)
    /// </summary>
    public class InventoryTradeRecordCodeQueryCustomModel<T>
    {
        /// <summary>
        /// Mã hồ sơ giao dịch kho
        /// </summary>
        [JsonPropertyName("info.recordCode")]
        public T RecordCode { get; set; }
    }
}
