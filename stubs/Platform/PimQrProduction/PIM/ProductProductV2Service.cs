// Stand-in for the maker's GALREVAN.PIM module (not available here): product variant service with metadata filters.
using System.Globalization;
using GALREVAN.Framework.Common;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Models.Query;
using GALREVAN.PIM.DB;
using GALREVAN.PIM.Entities;
using GALREVAN.PIM.Models;
using GALREVAN.StandIns;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.PIM.Business
{
    public interface IProductProductV2Service
    {
        /// <summary>Variants whose template has the given type; MetaDataQueries are evaluated on the variant's metadata.</summary>
        Task<Pagination<ProductProduct>> GetAllAsync(Guid applicationId, string type, ProductProductQueryModel queryModel);

        Task<ProductProductWithTemplateInfoViewModelV2?> FindWithProductTemplateAsync(Guid applicationId, string type, Guid id, bool includeDeleted = false);
    }

    public class ProductProductV2Service : IProductProductV2Service
    {
        private readonly PIMServiceDbContext _db;

        public ProductProductV2Service(PIMServiceDbContext db)
        {
            _db = db;
        }

        public async Task<Pagination<ProductProduct>> GetAllAsync(Guid applicationId, string type, ProductProductQueryModel queryModel)
        {
            queryModel ??= new ProductProductQueryModel();
            var query = from p in _db.ProductProducts.AsNoTracking()
                        join t in _db.ProductTemplates on p.ProductTmplId equals t.Id
                        where p.ApplicationId == applicationId && t.Type == type && !p.IsDeleted && !t.IsDeleted
                        select p;
            if (queryModel.ProductTmplId.HasValue)
            {
                query = query.Where(p => p.ProductTmplId == queryModel.ProductTmplId.Value);
            }

            var rows = await query.ApplySort(queryModel.Sort, "+Code").ToListAsync();
            return rows.Where(p => MetadataFilterEvaluator.Matches(p.MetadataContentObjs, queryModel.MetaDataQueries))
                .ToPagination(queryModel.CurrentPage, queryModel.PageSize);
        }

        public async Task<ProductProductWithTemplateInfoViewModelV2?> FindWithProductTemplateAsync(Guid applicationId, string type, Guid id, bool includeDeleted = false)
        {
            var row = await (from p in _db.ProductProducts.AsNoTracking()
                             join t in _db.ProductTemplates.AsNoTracking() on p.ProductTmplId equals t.Id
                             where p.Id == id && p.ApplicationId == applicationId && t.Type == type
                                   && (includeDeleted || (!p.IsDeleted && !t.IsDeleted))
                             select new { Product = p, Template = t }).FirstOrDefaultAsync();
            if (row == null)
            {
                return null;
            }

            return new ProductProductWithTemplateInfoViewModelV2
            {
                Id = row.Product.Id,
                ProductTmplId = row.Template.Id,
                Code = row.Product.Code,
                VariantFullName = row.Product.VariantFullName ?? row.Template.Name,
                ImageUrl = row.Product.ImageUrl ?? row.Template.ImageUrl,
                MetadataContentObjs = row.Product.MetadataContentObjs,
                ProductTmplName = row.Template.Name,
                ProductTmplProductTypeName = row.Template.ProductTypeName,
                CategoryName = row.Template.CategoryName,
                Description = row.Template.Description,
                ProductTemplate = row.Template
            };
        }
    }

    /// <summary>Evaluates metadata filter queries against a list of metadata fields.</summary>
    internal static class MetadataFilterEvaluator
    {
        public static bool Matches(List<MetaField>? fields, IEnumerable<MetadataFilterQuery>? queries)
        {
            bool? result = null;
            foreach (var query in queries ?? Enumerable.Empty<MetadataFilterQuery>())
            {
                var matched = MatchQuery(fields, query);
                result = result == null ? matched : IsOr($"{query.LinkCombineOperators}") ? result.Value || matched : result.Value && matched;
            }
            return result ?? true;
        }

        private static bool IsOr(string op) => string.Equals(op.Trim(), "OR", StringComparison.OrdinalIgnoreCase);

        private static bool MatchQuery(List<MetaField>? fields, MetadataFilterQuery query)
        {
            var filters = query.Filters?.ToList() ?? new List<MetadataFilterObject>();
            if (filters.Count == 0)
            {
                return true;
            }
            return IsOr($"{query.CombineOperators}")
                ? filters.Any(f => MatchFilter(fields, f))
                : filters.All(f => MatchFilter(fields, f));
        }

        private static bool MatchFilter(List<MetaField>? fields, MetadataFilterObject filter)
        {
            var value = fields?.FirstOrDefault(m => string.Equals(m.FieldName, filter.FieldName, StringComparison.OrdinalIgnoreCase))?.FieldValues;
            var compares = filter.Compare?.ToList() ?? new List<CompareModel>();
            if (compares.Count == 0)
            {
                return value != null;
            }
            return IsOr($"{filter.LinkCombineOperators}")
                ? compares.Any(c => Compare(value, c))
                : compares.All(c => Compare(value, c));
        }

        private static bool Compare(string? value, CompareModel compare)
        {
            var op = $"{compare.FieldOperator}".Trim().ToUpperInvariant();
            var dataType = $"{compare.DataType}".Trim().ToUpperInvariant();
            var expected = $"{compare.FieldValues}";
            if (value == null)
            {
                return op is "NEQ" or "NE" or "NOTEQ" or "NOTCONTAINS" or "NOTLIKE" or "ISNULL" or "ISEMPTY";
            }

            return op switch
            {
                "EQ" or "EQUAL" => CompareValues(value, expected, dataType) == 0,
                "NEQ" or "NE" or "NOTEQ" => CompareValues(value, expected, dataType) != 0,
                "CONTAINS" or "LIKE" => value.Contains(expected, StringComparison.OrdinalIgnoreCase),
                "NOTCONTAINS" or "NOTLIKE" => !value.Contains(expected, StringComparison.OrdinalIgnoreCase),
                "STARTSWITH" or "STARTWITH" => value.StartsWith(expected, StringComparison.OrdinalIgnoreCase),
                "ENDSWITH" or "ENDWITH" => value.EndsWith(expected, StringComparison.OrdinalIgnoreCase),
                "GT" => CompareValues(value, expected, dataType) > 0,
                "GTE" or "GE" => CompareValues(value, expected, dataType) is >= 0,
                "LT" => CompareValues(value, expected, dataType) is < 0 and not int.MinValue,
                "LTE" or "LE" => CompareValues(value, expected, dataType) is <= 0 and not int.MinValue,
                "IN" => expected.Split(',', StringSplitOptions.TrimEntries).Any(e => CompareValues(value, e, dataType) == 0),
                "ISNULL" or "ISEMPTY" => string.IsNullOrEmpty(value),
                "ISNOTNULL" or "ISNOTEMPTY" => !string.IsNullOrEmpty(value),
                _ => throw new ArgumentException($"Unsupported metadata operator '{compare.FieldOperator}'")
            };
        }

        /// <summary>Returns the sign of value - expected, or int.MinValue when they cannot be compared as the data type.</summary>
        private static int CompareValues(string value, string expected, string dataType)
        {
            switch (dataType)
            {
                case "NUMBER" or "INT" or "INTEGER" or "DECIMAL" or "FLOAT" or "DOUBLE":
                    return decimal.TryParse(value, NumberStyles.Any, CultureInfo.InvariantCulture, out var a)
                           && decimal.TryParse(expected, NumberStyles.Any, CultureInfo.InvariantCulture, out var b)
                        ? Math.Sign(a.CompareTo(b)) : int.MinValue;
                case "DATE" or "DATETIME":
                    return DateTime.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d1)
                           && DateTime.TryParse(expected, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var d2)
                        ? Math.Sign(d1.CompareTo(d2)) : int.MinValue;
                case "BOOL" or "BOOLEAN":
                    return bool.TryParse(value, out var b1) && bool.TryParse(expected, out var b2)
                        ? (b1 == b2 ? 0 : 1) : int.MinValue;
                default:
                    return Math.Sign(string.CompareOrdinal(value, expected));
            }
        }
    }
}
