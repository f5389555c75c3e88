using System;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model truy vấn giao dịch kho
    /// </summary>
    public class InventoryTradeQueryModel : BlockchainBaseQueryModel
    {
        /// <summary>
        /// ID hình thức thực hiện công việc
        /// </summary>
        public int? ExecutionWorkTypeEnum { get; set; }

        /// <summary>
        /// ID kho
        /// </summary>
        public Guid WarehouseId { get; set; }

        /// <summary>
        /// Đại diện cho ngày bắt đầu của trường ngày giao dịch
        /// </summary>
        public DateTime? TradeDateStart { get; set; }

        /// <summary>
        /// Đại diện cho ngày kết thúc của trường ngày giao dịch
        /// </summary>
        public DateTime? TradeDateFinish { get; set; }
    }
}
