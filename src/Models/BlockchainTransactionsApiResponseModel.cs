/*
 * Reply to a transaction call: headers, the block number, the signer and its SignerMSP, the
 * transaction hash and a status text.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainTransactionsApiResponseModel
{
    public BlockchainHeadersResponseModel Headers { get; set; }
    public int BlockNumber { get; set; }
    public string? SignerMSP { get; set; }
    public string? Signer { get; set; }
    public string? TransactionHash { get; set; }
    public string? Status { get; set; }
}
