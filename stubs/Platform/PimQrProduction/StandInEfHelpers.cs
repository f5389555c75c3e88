// Stand-in helper for the maker's GALREVAN.PIM / QRService / SProduction modules (not available here): JSON columns, sorting, paging.
using System.Linq.Expressions;
using System.Reflection;
using GALREVAN.Framework.Common;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.ChangeTracking;
using Microsoft.EntityFrameworkCore.Metadata.Builders;
using Microsoft.EntityFrameworkCore.Storage.ValueConversion;
using Newtonsoft.Json;

namespace GALREVAN.StandIns
{
    internal static class PimQrProductionEfHelpers
    {
        public static PropertyBuilder<T> HasJsonConversion<T>(this PropertyBuilder<T> builder)
        {
            var converter = new ValueConverter<T, string>(
                v => JsonConvert.SerializeObject(v),
                v => JsonConvert.DeserializeObject<T>(v)!);
            var comparer = new ValueComparer<T>(
                (a, b) => JsonConvert.SerializeObject(a) == JsonConvert.SerializeObject(b),
                v => JsonConvert.SerializeObject(v).GetHashCode(),
                v => JsonConvert.DeserializeObject<T>(JsonConvert.SerializeObject(v))!);
            builder.HasConversion(converter, comparer);
            return builder;
        }

        /// <summary>Sorts by "+Field,-Other" (case-insensitive property names); falls back to <paramref name="defaultSort"/>.</summary>
        public static IQueryable<T> ApplySort<T>(this IQueryable<T> query, string? sort, string defaultSort)
        {
            var parts = (string.IsNullOrWhiteSpace(sort) ? defaultSort : sort)
                .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
            var first = true;
            foreach (var part in parts)
            {
                var descending = part.StartsWith('-');
                var name = part.TrimStart('+', '-', ' ');
                var property = typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase)
                    ?? throw new ArgumentException($"Unknown sort field '{name}'");
                var parameter = Expression.Parameter(typeof(T), "x");
                var lambda = Expression.Lambda(Expression.Property(parameter, property), parameter);
                var method = first ? (descending ? "OrderByDescending" : "OrderBy") : (descending ? "ThenByDescending" : "ThenBy");
                query = query.Provider.CreateQuery<T>(Expression.Call(typeof(Queryable), method,
                    new[] { typeof(T), property.PropertyType }, query.Expression, Expression.Quote(lambda)));
                first = false;
            }
            return query;
        }

        public static async Task<Pagination<T>> ToPaginationAsync<T>(this IQueryable<T> query, int? currentPage, int? pageSize)
        {
            var (page, size) = Normalize(currentPage, pageSize);
            var total = await query.CountAsync();
            var items = await query.Skip((page - 1) * size).Take(size).ToListAsync();
            return new Pagination<T>(items.AsQueryable(), total, page, size);
        }

        public static Pagination<T> ToPagination<T>(this IEnumerable<T> source, int? currentPage, int? pageSize)
        {
            var (page, size) = Normalize(currentPage, pageSize);
            var all = source.ToList();
            return new Pagination<T>(all.Skip((page - 1) * size).Take(size).ToList().AsQueryable(), all.Count, page, size);
        }

        private static (int Page, int Size) Normalize(int? currentPage, int? pageSize)
            => (currentPage is > 0 ? currentPage.Value : 1, pageSize is > 0 ? pageSize.Value : 20);
    }
}
