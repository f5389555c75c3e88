/*
 * Result part of a list query: a page of entries, the bookmark for the next page, a code and the
 * number of records fetched.
 */
using GALREVAN.Framework.Common;

namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainResultListResponseModel<T>
{
    public string? Bookmark { get; set; }
    public string? Code { get; set; }
    public List<BlockchainDataListResponseModel<T>> Data { get; set; }
    public int FetchedRecordsCount { get; set; }
}
