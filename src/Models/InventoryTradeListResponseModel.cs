using GALREVAN.Framework.Entities;
using GALREVAN.ProductTraceability.Entities;
using System;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model danh sách giao dịch kho
    /// </summary>
    public class InventoryTradeListFieldsModel
    {
        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , ID giao dịch kho
        /// </summary>
        public Guid InventoryTradeId { get; set; }


        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , thuộc tính này được chuyển sang dạng <see cref="Enum"/>
        /// </summary>
        public int ExecutionWorkTypeEnum { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , thuộc tính này có được thông qua thuộc tính <see cref="ExecutionWorkTypeEnum"/>
        /// </summary>
        public string ExecutionWorkTypeName { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public string RecordCode { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public DateTime TradeDate { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid WarehouseId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="InventoryTradeModel"/> , thuộc tính này có được thông qua thuộc tính <see cref="WarehouseId"/>
        /// </summary>
        public string WarehouseName { get; set; }
    }

    /// <summary>
    /// Model custom phản hồi danh sách giao dịch kho
    /// </summary>
    public class InventoryTradeListResponseModel :
        BlockchainBaseListResponseModel<InventoryTradeListFieldsModel>
    {
    }
}
