// Stand-in for the maker's GALREVAN.Framework.Common module (not available here).
namespace GALREVAN.Framework.Common;

/// <summary>One page of results.</summary>
public class Pagination<T>
{
    public Pagination(IEnumerable<T> content, int totalRecords, int currentPage, int pageSize)
    {
        Content = content.ToList();
        TotalRecords = totalRecords;
        CurrentPage = currentPage;
        PageSize = pageSize;
    }

    public IEnumerable<T> Content { get; set; }
    public int TotalRecords { get; set; }
    public int CurrentPage { get; set; }
    public int PageSize { get; set; }
}

/// <summary>Paging, sorting and free-text search of a list query.</summary>
public class PaginationRequest
{
    public int? PageSize { get; set; }
    public int? CurrentPage { get; set; }
    /// <summary>Comma-separated fields, each prefixed with + (ascending) or - (descending), e.g. "+Code,-Name".</summary>
    public string? Sort { get; set; }
    public List<string>? ListTextSearch { get; set; }
}
