/*
 * Query input for delivery order lists; it adds nothing to BlockchainBaseQueryModel.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class DeliveryOrderQueryModel: BlockchainBaseQueryModel
{
}
