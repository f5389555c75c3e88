/*
 * Ledger details of one record: the channel, the creator's MspId and IdBytes, the transaction id
 * and the transaction timestamp.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainBlockchainInfoResponseModel
{
    public string? ChannelId { get; set; }
    public BlockChainCreatorResponseModel? Creator { get; set; }
    public string? TxId { get; set; }
    public long TxTimestamp { get; set; }
}

public class BlockChainCreatorResponseModel
{
    public string? IdBytes { get; set; }
    public string? MspId { get; set; }
}
