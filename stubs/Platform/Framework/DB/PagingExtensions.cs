// Stand-in for the maker's GALREVAN.Framework.DB.Extensions module (not available here).
using System.Data;
using System.Linq.Expressions;
using System.Reflection;
using Dapper;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Common.Extensions;
using GALREVAN.Framework.Entities.Enums;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Query;

namespace GALREVAN.Framework.DB.Extensions;

public static class PagingExtensions
{
    /// <summary>
    /// Orders a query by a sort expression ("Code ASC, Name DESC", "+Code,-Name", "n.[Code] DESC").
    /// Fields that are not properties of <typeparamref name="T"/> are skipped.
    /// </summary>
    public static IQueryable<T> ApplySorting<T>(this IQueryable<T> query, string? sortExpression)
    {
        var first = true;
        foreach (var item in sortExpression.ParseSortItems())
        {
            var property = typeof(T).GetProperty(item.Field, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null) continue;
            var parameter = Expression.Parameter(typeof(T), "x");
            var lambda = Expression.Lambda(Expression.Property(parameter, property), parameter);
            var method = (first, item.Direction) switch
            {
                (true, SortDirection.Desc) => nameof(Queryable.OrderByDescending),
                (true, _) => nameof(Queryable.OrderBy),
                (false, SortDirection.Desc) => nameof(Queryable.ThenByDescending),
                _ => nameof(Queryable.ThenBy)
            };
            query = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method,
                new[] { typeof(T), property.PropertyType }, query.Expression, Expression.Quote(lambda)));
            first = false;
        }
        return query;
    }

    /// <summary>One page of a query (pages start at 1), sorted by <paramref name="sort"/> when given.</summary>
    public static async Task<Pagination<T>> GetPagedAsync<T>(this IQueryable<T> query, int currentPage, int pageSize, string? sort = null)
    {
        currentPage = Math.Max(currentPage, 1);
        pageSize = Math.Max(pageSize, 0);
        if (!string.IsNullOrWhiteSpace(sort)) query = query.ApplySorting(sort);
        var page = query.Skip((currentPage - 1) * pageSize).Take(pageSize);
        int total;
        List<T> content;
        if (query.Provider is IAsyncQueryProvider)
        {
            total = await query.CountAsync();
            content = await page.ToListAsync();
        }
        else
        {
            total = query.Count();
            content = page.ToList();
        }
        return new Pagination<T>(content, total, currentPage, pageSize);
    }

    /// <summary>The page <paramref name="request"/> asks for (default page 1 of 20), sorted by its Sort, else by <paramref name="defaultSort"/>.</summary>
    public static Task<Pagination<T>> GetPagedAsync<T>(this IQueryable<T> query, PaginationRequest request, string? defaultSort = null)
        => query.GetPagedAsync(request.CurrentPage ?? 1, request.PageSize ?? 20, string.IsNullOrWhiteSpace(request.Sort) ? defaultSort : request.Sort);

    /// <summary>
    /// One page of a SQL query: <c>SELECT {columns} FROM {from} WHERE {where} ORDER BY {orderBy}</c>
    /// with LIMIT/OFFSET, plus the total count of matching rows.
    /// </summary>
    public static async Task<Pagination<T>> GetPagedAsync<T>(this IDbConnection connection, string from, string columns,
        string? where, object? parameters, int currentPage, int pageSize, string? orderBy)
    {
        currentPage = Math.Max(currentPage, 1);
        pageSize = Math.Max(pageSize, 0);
        var whereSql = string.IsNullOrWhiteSpace(where) ? string.Empty : $" WHERE {where}";
        var orderSql = string.IsNullOrWhiteSpace(orderBy) ? " ORDER BY 1" : $" ORDER BY {orderBy}";
        var args = new DynamicParameters(parameters);
        args.Add("__take", pageSize);
        args.Add("__skip", (currentPage - 1) * pageSize);
        var sql = $"SELECT COUNT(*) FROM {from}{whereSql}; SELECT {columns} FROM {from}{whereSql}{orderSql} LIMIT @__take OFFSET @__skip;";
        using var grid = await connection.QueryMultipleAsync(sql, args);
        var total = await grid.ReadSingleAsync<int>();
        var content = (await grid.ReadAsync<T>()).ToList();
        return new Pagination<T>(content, total, currentPage, pageSize);
    }
}
