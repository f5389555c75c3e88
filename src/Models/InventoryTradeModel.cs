using GALREVAN.Framework.Entities;
using System;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model giao dịch kho
    /// </summary>
    public class InventoryTradeModel : BaseEntity
    {
        /// <summary>
        /// ID giao dịch
        /// </summary>
        public Guid InventoryTradeId { get; set; }

        /// <summary>
        /// Mã hồ sơ
        /// </summary>
        public string RecordCode { get; set; }

        /// <summary>
        /// ID kho
        /// </summary>
        public Guid WarehouseId { get; set; }


        /// <summary>
        /// Tên kho
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Ngày giao dịch
        /// </summary>
        public DateTime TradeDate { get; set; }

        /// <summary>
        /// Đại diện cho enum <see cref="ExecutionWorkTypeEnum"/>
        /// </summary>
        public int ExecutionWorkTypeEnum { get; set; }


        /// <summary>
        /// Tên hình thức thực hiện công việc
        /// </summary>
        public string ExecutionWorkTypeName { get; set; }

        /// <summary>
        /// Ghi chú
        /// </summary>
        public string Note { get; set; }

        /// <summary>
        /// Danh sách giao dịch sản phẩm
        /// </summary>
        public List<TradeProduct> TradeProducts { get; set; }
    }

    /// <summary>
    /// tên tùy chỉnh tránh confict với tên khác
    /// </summary>
    public class TradeProduct
    {
        /// <summary>
        /// ProductId
        /// </summary>
        public Guid ProductId { get; set; }

        /// <summary>
        /// Tên sản phẩm
        /// </summary>
        public string ProductName { get; set; }

        /// <summary>
        /// ID Lô. Hóa đơn/Phiếu xuất kho chỉ cần 1 lô
        /// </summary>
        public Guid PackagingLotId { get; set; }

        /// <summary>
        /// Mã lô. Hóa đơn/Phiếu xuất kho chỉ cần 1 lô
        /// </summary>
        public string PackagingLotCode { get; set; }

        /// <summary>
        /// Số lượng giao dịch. Hóa đơn/Phiếu xuất kho chỉ  --> số lượng giao dịch = số entity đã chọn (IDs.count)
        /// </summary>
        public int TradeQuantity { get; set; }

        /// <summary>
        /// ID đơn vị tính
        /// </summary>
        public Guid MeasureUnitId { get; set; }

        /// <summary>
        /// Tên đơn vị tính
        /// </summary>
        public string MeasureUnitName { get; set; }

        /// <summary>
        /// Danh sách chi tiết. Hóa đơn/Phiếu xuất kho sẽ có danh sách chi tiết (số lượng = số lượng giao dịch)
        /// </summary>
        public List<TradeProductDetail> Details { get; set; }
    }

    /// <summary>
    /// Tên tùy chỉnh tránh confict với tên khác. Dùng cho phiếu phiếu xuất kho và hóa đơn.
    /// </summary>
    public class TradeProductDetail
    {
        /// <summary>
        /// ID Định danh sản phẩm
        /// </summary>
        public Guid ProductEntityId { get; set; }

        /// <summary>
        /// Tên định danh sản phẩm
        /// </summary>
        public string ProductEntityName { get; set; }

        /// <summary>
        /// Mã định danh sản phẩm
        /// </summary>
        public string ProductEntityCode { get; set; }
    }
}
