/*
 * Generic page of list results: the entries in Data, a bookmark for the next page, a result code
 * and a fetched count.
 */
namespace GALREVAN.ProductTraceability.Business.Models
{
    public class BlockchainBaseListResponseModel<T>
    {
        public string? Bookmark { get; set; }
        public string? Code { get; set; }
        public int FetchedRecordsCount { get; set; }
        public List<BlockchainDataListResponseModel<T>> Data { get; set; }
    }
}
