/*
 * List query input that adds a page bookmark and a search text to the paging fields of
 * PaginationRequest.
 */
using GALREVAN.Framework.Common;

namespace GALREVAN.ProductTraceability.Business.Models;

public class BlockchainBaseQueryModel : PaginationRequest
{
    public string? BookMark { get; set; }
    public string? Search { get; set; }
}
