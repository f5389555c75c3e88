/*
 * Header block of an outgoing request, naming its type, signer, channel and chaincode.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainHeadersRequestModel
{
    public string Type { get; set; }
    public string Signer { get; set; }
    public string Channel { get; set; }
    public string Chaincode { get; set; }
}
