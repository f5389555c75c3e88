using GALREVAN.ProductTraceability.Entities;
using System;
using System.Text.Json.Serialization;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn tùy biến TradeDate sản xuất , dùng để khai báo các trường được truyền dưới dạng query (?info.tradeDate= {số....})
    /// </summary>
    public class InventoryTradeTradeDateFinishQueryCustomModel
    {
        /// <summary>
        /// Truy vấn ngày giao dịch
        /// </summary>
        [JsonPropertyName("info.tradeDate")]
        public QueryCustomLessThanOrEqualCondition<DateTime> TradeDateFinish { get; set; }
    }
}
