// Stand-in for the maker's GALREVAN.Framework.Common utilities (not available here).
using System.Security.Cryptography;
using System.Text;
using GALREVAN.Framework.Common.Extensions;
using GALREVAN.Framework.Entities.Enums;

namespace GALREVAN.Framework.Common
{
    public static class QueryUtils
    {
        /// <summary>Turns "+Code,-Name" (or "Code asc, Name desc") into the sort expression "Code ASC, Name DESC".</summary>
        public static string FormatSortInput(string? sort)
            => string.Join(", ", sort.ParseSortItems().Select(x => $"{x.Field} {(x.Direction == SortDirection.Desc ? "DESC" : "ASC")}"));
    }
}

namespace GALREVAN.Framework.Common.Extension
{
    public static class GuidUtils
    {
        /// <summary>A deterministic Guid for a text: the same text always gives the same Guid.</summary>
        public static Guid GenerateGuidFromString(string? input)
        {
            var hash = MD5.HashData(Encoding.UTF8.GetBytes(input ?? string.Empty));
            return new Guid(hash);
        }
    }
}

namespace GALREVAN.Framework.Common.Exceptions
{
    /// <summary>A business rule failure; the message is a code such as "NotFound".</summary>
    public class BusinessException : Exception
    {
        public BusinessException(string message) : base(message)
        {
        }
    }
}

namespace GALREVAN.Framework.Models
{
    /// <summary>One field of a sort expression.</summary>
    public class SortItem
    {
        public string Field { get; set; } = string.Empty;
        public SortDirection Direction { get; set; }
    }
}

namespace GALREVAN.Framework.Common.Extensions
{
    using GALREVAN.Framework.Models;

    public static class SortStringExtensions
    {
        /// <summary>
        /// Parses "+Code,-Name", "Code asc, Name desc" or "n.[Code] DESC" into sort items;
        /// table aliases and brackets are dropped.
        /// </summary>
        public static List<SortItem> ParseSortItems(this string? sort)
        {
            var items = new List<SortItem>();
            if (string.IsNullOrWhiteSpace(sort)) return items;
            foreach (var raw in sort.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
            {
                var part = raw;
                var direction = SortDirection.Asc;
                if (part.StartsWith('-')) { direction = SortDirection.Desc; part = part[1..]; }
                else if (part.StartsWith('+')) { part = part[1..]; }
                var words = part.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                if (words.Length == 0) continue;
                if (words.Length > 1)
                {
                    if (words[^1].Equals("desc", StringComparison.OrdinalIgnoreCase)) direction = SortDirection.Desc;
                    else if (words[^1].Equals("asc", StringComparison.OrdinalIgnoreCase)) direction = SortDirection.Asc;
                }
                var field = words[0];
                var dot = field.LastIndexOf('.');
                if (dot >= 0) field = field[(dot + 1)..];
                field = field.Trim('[', ']', '"', '`');
                if (field.Length > 0) items.Add(new SortItem { Field = field, Direction = direction });
            }
            return items;
        }
    }
}
