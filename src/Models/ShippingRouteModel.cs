using GALREVAN.Framework.Entities;
using System;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model Vận đơn
    /// </summary>
    public class ShippingRouteModel : BaseEntity
    {
        /// <summary>
        /// ID của vận đơn đại diện cho MongoId
        /// </summary>
        public Guid ShippingRouteId { get; set; }

        /// <summary>
        /// Mã vận đơn
        /// </summary>
        public string ShippingRouteCode { get; set; }

        /// <summary>
        /// Ngày xuất phát dự kiến
        /// </summary>
        public DateTime? ShippingDate { get; set; }

        /// <summary>
        /// ID Kho xuất phát
        /// </summary>
        public Guid WarehouseId { get; set; }

        /// <summary>
        /// Tên của kho
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Ghi chú
        /// </summary>
        public string ShippingRouteNote { get; set; }

        /// <summary>
        /// Đại diện cho danh sách phương tiện
        /// </summary>
        public List<Vehicle> Vehicles { get; set; }

        /// <summary>
        /// Đại diện cho danh sách phiếu xuất kho
        /// </summary>
        public List<DeliveryOrder> DeliveryOrders { get; set; }
    }

    /// <summary>
    /// Đại diện cho 1 phương tiện
    /// </summary>
    public class Vehicle
    {
        /// <summary>
        /// ID phương tiện
        /// </summary>
        public Guid VehicleId { get; set; }

        /// <summary>
        /// Tên phương tiện
        /// </summary>
        public string VehicleName { get; set; }

        /// <summary>
        /// Tài xế
        /// </summary>
        public string Driver { get; set; }

        /// <summary>
        /// ID Đại diện loại phương tiện
        /// </summary>
        public int VehicleTypeEnum { get; set; }

        /// <summary>
        /// Tên loại phương tiện
        /// </summary>
        public string VehicleTypeName { get; set; }

        /// <summary>
        /// Ghi chú
        /// </summary>
        public string Note { get; set; }
    }

    /// <summary>
    /// Đại diện cho 1 phiếu xuất kho
    /// </summary>
    public class DeliveryOrder
    {
        /// <summary>
        /// ID Phiếu xuất kho
        /// </summary>
        public Guid DeliveryOrderId { get; set; }

        /// <summary>
        /// Mã pxk
        /// </summary>
        public string DeliveryOrderCode { get; set; }

        /// <summary>
        /// ID Doanh nghiệp nhận
        /// </summary>
        public Guid ReceiverEnterpriseId { get; set; }

        /// <summary>
        /// Tên doanh nghiệp nhận
        /// </summary>
        public string ReceiverEnterpriseName { get; set; }

        /// <summary>
        /// Địa chỉ doanh nghiệp nhận
        /// </summary>
        public string ReceiverEnterpriseAddress { get; set; }

        /// <summary>
        /// Khối lượng
        /// </summary>
        public float? DeliveryOrderWeight { get; set; }

        /// <summary>
        /// kích thước
        /// </summary>
        public float? DeliveryOrderDimension { get; set; }
    }
}
