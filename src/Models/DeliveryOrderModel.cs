/*
 * Full delivery order record built on BaseEntity: order details, sender and receiver enterprise
 * and location data, and a tree of shipments. Each Shipment holds DeliveryProducts. Each product
 * names its packaging lot, quantity and measure unit, and each DeliveryProductDetail names one
 * product entity within that product. Enterprise ids are required Guids, while location ids,
 * vehicle id and weight are nullable.
 */
using GALREVAN.Framework.Entities;

namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderModel : BaseEntity
{
    public Guid DeliveryOrderId { get; set; }
    public string DeliveryOrderCode { get; set; }
    public DateTime ShippingDate { get; set; }
    public DateTime ReceivingDate { get; set; }
    public string DeliveryOrg { get; set; }
    /// <summary>
    /// Vehicle id and weight are nullable, so an order can be stored without a vehicle or a weight.
    /// </summary>
    public Guid? DeliveryVehicleId { get; set; }
    public string DeliveryVehicleName { get; set; }
    public int? DeliveryWeight { get; set; }
    public string DeliveryConditions { get; set; }
    public string DeliveryOrderNote { get; set; }

    public Guid SenderEnterpriseId { get; set; }
    public string SenderEnterpriseName { get; set; }
    public string SenderEnterpriseGLNCode { get; set; }
    public string SenderEnterprisePhone { get; set; }
    public string SenderEnterpriseEmail { get; set; }

    /// <summary>
    /// Location ids are nullable and come with free-text name, GLN code and address, so an order
    /// may carry only enterprise-level sender data.
    /// </summary>
    public Guid? SenderLocationId { get; set; }
    public string SenderLocationName { get; set; }
    public string SenderLocationGLNCode { get; set; }
    public string SenderLocationAddress { get; set; }

    public Guid ReceiverEnterpriseId { get; set; }
    public string ReceiverEnterpriseName { get; set; }
    public string ReceiverEnterpriseAddress { get; set; }
    public string ReceiverEnterpriseGLNCode { get; set; }
    public string ReceiverEnterprisePhone { get; set; }
    public string ReceiverEnterpriseEmail { get; set; }

    public Guid? ReceiverLocationId { get; set; }
    public string ReceiverLocationName { get; set; }
    public string ReceiverLocationGLNCode { get; set; }
    public string ReceiverLocationAddress { get; set; }

    /// <summary>
    /// Shipments nest three levels: shipment, delivered product, then product entity detail.
    /// </summary>
    public List<Shipment> Shipments { get; set; }
    public string ShipmentStatusAtSendingTime { get; set; }
    public List<string> AttachedImageUrls { get; set; }
}

public class Shipment
{
    public string ShipmentCode { get; set; }
    public string ShipmentSSCCCode { get; set; }
    public List<DeliveryProduct> DeliveryProducts { get; set; }
}

public class DeliveryProduct
{
    public Guid ProductId { get; set; }
    public string ProductName { get; set; }
    public Guid PackagingLotId { get; set; }
    public string PackagingLotCode { get; set; }
    /// <summary>
    /// DeliveryQuantity is a plain int counted in the unit named by MeasureUnitId and
    /// MeasureUnitName.
    /// </summary>
    public int DeliveryQuantity { get; set; }
    public Guid MeasureUnitId { get; set; }
    public string MeasureUnitName { get; set; }
    public List<DeliveryProductDetail> Details { get; set; }
}

public class DeliveryProductDetail
{
    public Guid ProductEntityId { get; set; }
    public string ProductEntityName { get; set; }
    public string ProductEntityCode { get; set; }
}
