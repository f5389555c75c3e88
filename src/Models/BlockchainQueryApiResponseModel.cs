/*
 * Response of a single-record query: headers plus a result with a code, a message and Data. Data
 * holds the record's id, type, date, timestamp, transaction id, linked product ids, ledger details
 * and its payload of type T in Info.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainQueryApiResponseModel<T>
{
    public BlockchainHeadersResponseModel Headers { get; set; }
    public BlockchainResultResponseModel<T> Result { get; set; }
}

public class BlockchainResultResponseModel<T>
{
    public string? Code { get; set; }
    public BlockchainDataResponseModel<T>? Data { get; set; }
    public string? Message { get; set; }
}

public class BlockchainDataResponseModel<T>
{
    public BlockchainBlockchainInfoResponseModel? BlockchainInfo { get; set; }
    public DateTime? Date { get; set; }
    public Guid Id { get; set; }
    public T? Info { get; set; }
    public List<Guid>? ProductIds { get; set; }
    public long Timestamp { get; set; }
    public string? TxId { get; set; }
    public int Type { get; set; }
}
