/*
 * List response whose entries carry DeliveryOrderListFieldsModel payloads in Info.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderListResponseModel : BlockchainBaseListResponseModel<DeliveryOrderListFieldsModel>
{
}
