/*
 * Request body for a query call: headers, a function name and its arguments as strings.
 * QueryArgsModel<T> holds a type, a page size, selected fields, a bookmark and a list of filter
 * objects of type T.
 */
namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainQueryApiRequestModel
{
    public BlockchainHeadersRequestModel Headers { get; set; }
    public string Func { get; set; }
    public List<string> Args { get; set; }
    public bool Init { get; set; } = false;
    public bool Strongread { get; set; } = false;
}

public class QueryArgsModel<T>
{
    public int Type { get; set; }
    public int PageSize { get; set; } = 0;
    public List<string>? Fields { get; set; }
    public string? Bookmark { get; set; }
    public List<T>? QueryCustom { get; set; }
}
