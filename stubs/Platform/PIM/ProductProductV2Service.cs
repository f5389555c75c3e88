// Stand-in for the maker's GALREVAN.PIM module (not available here): product variant service with metadata filters.
using GALREVAN.Framework.Common;
using GALREVAN.Framework.DB.Extensions;
using GALREVAN.Framework.Entities.Metadata;
using GALREVAN.Metadata.Models.Query;
using GALREVAN.PIM.DB;
using GALREVAN.PIM.Entities;
using GALREVAN.PIM.Models;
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
            var query = from p in _db.ProductProducts.AsNoTracking()
                        join t in _db.ProductTemplates on p.ProductTmplId equals t.Id
                        where p.ApplicationId == applicationId && t.Type == type && !p.IsDeleted && !t.IsDeleted
                        select p;
            var rows = await query.ApplySorting(queryModel.Sort).ToListAsync();
            return await rows.Where(p => MetadataFilterEvaluator.Matches(p.MetadataContentObjs, queryModel.MetaDataQueries))
                .AsQueryable().GetPagedAsync(queryModel.CurrentPage ?? 1, queryModel.PageSize ?? 20);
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
                VariantFullName = row.Product.VariantFullName ?? row.Template.Name,
                ImageUrl = row.Product.ImageUrl ?? row.Template.ImageUrl,
                MetadataContentObjs = row.Product.MetadataContentObjs,
                ProductTmplProductTypeName = row.Template.ProductTypeName,
                CategoryName = row.Template.CategoryName,
                Description = row.Template.Description
            };
        }
    }

    /// <summary>Evaluates metadata filter queries (operator EQ on text) against a list of metadata fields.</summary>
    internal static class MetadataFilterEvaluator
    {
        public static bool Matches(List<MetaField>? fields, IEnumerable<MetadataFilterQuery>? queries)
        {
            bool? result = null;
            foreach (var query in queries ?? Enumerable.Empty<MetadataFilterQuery>())
            {
                var matched = Combine(query.CombineOperators, query.Filters, f => MatchFilter(fields, f));
                result = result == null ? matched : IsOr(query.LinkCombineOperators) ? result.Value || matched : result.Value && matched;
            }
            return result ?? true;
        }

        private static bool IsOr(string? op) => string.Equals(op?.Trim(), "OR", StringComparison.OrdinalIgnoreCase);

        /// <summary>All items match (AND), or any (OR); an empty list matches.</summary>
        private static bool Combine<T>(string? op, List<T>? items, Func<T, bool> match)
            => items is not { Count: > 0 } || (IsOr(op) ? items.Any(match) : items.All(match));

        private static bool MatchFilter(List<MetaField>? fields, MetadataFilterObject filter)
        {
            var value = fields?.FirstOrDefault(m => string.Equals(m.FieldName, filter.FieldName, StringComparison.OrdinalIgnoreCase))?.FieldValues;
            return filter.Compare is not { Count: > 0 } ? value != null : Combine(filter.LinkCombineOperators, filter.Compare, c => Compare(value, c));
        }

        private static bool Compare(string? value, CompareModel compare)
            => $"{compare.FieldOperator}".Trim().ToUpperInvariant() == "EQ" && $"{compare.DataType}".Trim().ToUpperInvariant() is "TEXT" or ""
                ? value != null && value == $"{compare.FieldValues}"
                : throw new ArgumentException($"Unsupported metadata comparison '{compare.FieldOperator}' on '{compare.DataType}'");
    }
}
