using System;

namespace GALREVAN.ProductTraceability.Business.Models;

/// <summary>
/// Model phản hồi danh sách chi tiết vận đơn
/// </summary>
public class ShippingRouteDatasResponseModel
    : BlockchainBaseListResponseModel<ShippingRouteDetailDatasResponseModel>
{
}

/// <summary>
/// One row of the shipping route detail list. The weight and dimension totals are nullable floats,
/// so a null total can mean no values rather than zero. TotalDeliveryOrder is a plain count.
/// </summary>
public class ShippingRouteDetailDatasResponseModel
{
    /// <summary>
    /// ID vận đơn
    /// </summary>
    public Guid ShippingRouteId { get; set; }

    /// <summary>
    /// Mã vận đơn
    /// </summary>
    public string ShippingRouteCode { get; set; }

    /// <summary>
    ///     phương tiện vận chuyển chính
    /// </summary>
    public string MainVehicle { get; set; }

    /// <summary>
    /// Tổng khối lượng phiếu xuất kho
    /// </summary>
    public float? TotalDeliveryOrderWeight { get; set; }

    /// <summary>
    /// Tổng kích thước Phiếu xuất kho
    /// </summary>
    public float? TotalDeliveryOrderDimension { get; set; }

    /// <summary>
    /// ID kho xuất phát
    /// </summary>
    public Guid WarehouseId { get; set; }

    /// <summary>
    /// Tên của kho
    /// </summary>
    public string WarehouseName { get; set; }

    /// <summary>
    /// Tổng số lượng PXK
    /// </summary>
    public int TotalDeliveryOrder { get; set; }

    /// <summary>
    /// Ngày xuất phát
    /// </summary>
    public DateTime? ShippingDate { get; set; }
}
