/*
 * Single-record response whose Info payload is a DeliveryOrderModel.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderResponseModel : BlockchainDataResponseModel<DeliveryOrderModel>
{
}
