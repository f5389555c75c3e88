/*
 * Request body for a transaction call, shaped like the query request but without Strongread.
 * TransactionsArgsModel<T> holds one record's id and type, the product, product entity, packaging
 * lot and delivery order ids it links to, and its payload in Info.
 */
using System;

namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainTransactionsApiRequestModel
{
    public BlockchainHeadersRequestModel Headers { get; set; }
    public string Func { get; set; }
    public List<string> Args { get; set; }
    public bool Init { get; set; }
}

public class TransactionsArgsModel<T>
{
    public Guid Id { get; set; }
    public int Type { get; set; }
    public List<Guid>? ProductIds { get; set; }
    public List<Guid>? ProductEntityIds { get; set; }
    public List<Guid>? PackagingLotIds { get; set; }
    public List<Guid>? DeliveryOrderIds { get; set; }
    public T? Info { get; set; }
}
