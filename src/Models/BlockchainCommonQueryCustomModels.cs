/*
 * Empty class; it declares no members and no behaviour.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainCommonQueryCustomModels
{
    
}
