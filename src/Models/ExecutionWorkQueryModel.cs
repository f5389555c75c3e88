/*
 * List query input narrowed to one production id and one product id.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class ExecutionWorkQueryModel : BlockchainBaseQueryModel
{
    public Guid ProductionId { get; set; }
    public Guid ProductId { get; set; }
}
