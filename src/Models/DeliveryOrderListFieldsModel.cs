/*
 * Payload of one delivery order row in a list: id, code, shipping and receiving dates, sender and
 * receiver ids and names, receiver address and delivery organisation. It carries a subset of the
 * fields in DeliveryOrderModel.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderListFieldsModel
{
    public Guid DeliveryOrderId { get; set; }
    public string DeliveryOrderCode { get; set; }
    public DateTime ShippingDate { get; set; }
    public DateTime ReceivingDate { get; set; }
    public Guid SenderEnterpriseId { get; set; }
    public string SenderEnterpriseName { get; set; }
    public Guid ReceiverEnterpriseId { get; set; }
    public string ReceiverEnterpriseName { get; set; }
    public string ReceiverEnterpriseAddress { get; set; }
    public string DeliveryOrg { get; set; }
}
