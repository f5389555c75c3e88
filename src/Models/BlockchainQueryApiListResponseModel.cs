/*
 * Full response of a list query: headers plus a page of results of type T.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainQueryApiListResponseModel<T>
{
    public BlockchainHeadersResponseModel Headers { get; set; }
    public BlockchainResultListResponseModel<T> Result { get; set; }
}
