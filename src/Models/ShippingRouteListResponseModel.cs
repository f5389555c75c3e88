using GALREVAN.Framework.Entities;
using GALREVAN.ProductTraceability.Entities;
using System;
using System.Collections.Generic;

namespace GALREVAN.ProductTraceability.Business.Models
{
    /// <summary>
    /// Model danh sách vận đơn
    /// </summary>
    public class ShippingRouteListFieldsModel
    {
        /// <summary>
        /// ID của vận đơn đại diện cho MongoId
        /// </summary>
        public Guid ShippingRouteId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="ShippingRouteModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public string ShippingRouteCode { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="ShippingRouteModel"/> , trường này đại diện cho danh sách phương tiện
        /// </summary>
        public List<ShippingRouteVehicleListFields> Vehicles { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="ShippingRouteModel"/> , trường này đại diện cho danh sách phiếu xuất kho
        /// </summary>
        public List<ShippingRouteDeliveryOrderListFields> DeliveryOrders { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="ShippingRouteModel"/> , thuộc tính này được đánh chỉ mục mongodb (index = 1)
        /// </summary>
        public Guid WarehouseId { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="ShippingRouteModel"/> , thuộc tính này có được thông qua field <see cref="WarehouseId"/>
        /// </summary>
        public string WarehouseName { get; set; }

        /// <summary>
        /// Trường thông tin trong <see cref="ShippingRouteModel"/> , thuộc tính này được đánh chỉ mục mongodb (search = 1)
        /// </summary>
        public DateTime? ShippingDate { get; set; }
    }

    /// <summary>
    /// Thông tin phương tiện
    /// </summary>
    public class ShippingRouteVehicleListFields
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
        /// ID Đại diện loại phương tiện
        /// </summary>
        public int VehicleTypeEnum { get; set; }

        /// <summary>
        /// Tên loại phương tiện
        /// </summary>
        public string VehicleTypeName { get; set; }
    }

    /// <summary>
    /// Thông tin phiếu xuất kho
    /// </summary>
    public class ShippingRouteDeliveryOrderListFields
    {
        /// <summary>
        /// Khối lượng PXK
        /// </summary>
        public float? DeliveryOrderWeight { get; set; }

        /// <summary>
        /// Kích thước PXK
        /// </summary>
        public float? DeliveryOrderDimension { get; set; }
    }

    /// <summary>
    /// Model custom phản hồi danh sách vận đơn
    /// </summary>
    public class ShippingRouteListResponseModel :
        BlockchainBaseListResponseModel<ShippingRouteListFieldsModel>
    {
    }
}
