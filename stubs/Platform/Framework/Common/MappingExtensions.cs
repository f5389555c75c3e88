// Stand-in for the maker's GALREVAN.Framework.Common mapping helper (not available here).
using System.Reflection;

namespace GALREVAN.Framework.Common;

public static class MappingExtensions
{
    /// <summary>
    /// A new <typeparamref name="TDestination"/> whose writable properties are copied from the readable
    /// properties of <paramref name="source"/> with the same name (case-insensitive); values convert
    /// between nullable/non-nullable, enums and numbers. A null source gives the default.
    /// </summary>
    public static TDestination AutoMap<TSource, TDestination>(this TSource source) where TDestination : new()
    {
        if (source == null) return default!;
        var destination = new TDestination();
        var sourceProperties = source.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
            .GroupBy(p => p.Name, StringComparer.OrdinalIgnoreCase)
            .ToDictionary(g => g.Key, g => g.First(), StringComparer.OrdinalIgnoreCase);
        foreach (var target in typeof(TDestination).GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (!target.CanWrite || target.GetIndexParameters().Length > 0) continue;
            if (!sourceProperties.TryGetValue(target.Name, out var sourceProperty)) continue;
            if (TryConvert(sourceProperty.GetValue(source), target.PropertyType, out var value))
                target.SetValue(destination, value);
        }
        return destination;
    }

    private static bool TryConvert(object? value, Type targetType, out object? result)
    {
        result = null;
        var underlying = Nullable.GetUnderlyingType(targetType) ?? targetType;
        if (value == null) return !targetType.IsValueType || underlying != targetType;
        if (targetType.IsInstanceOfType(value)) { result = value; return true; }
        try
        {
            if (underlying.IsEnum)
                result = value is string s ? Enum.Parse(underlying, s, true) : Enum.ToObject(underlying, value);
            else if (underlying == typeof(Guid))
                result = value is Guid g ? g : Guid.Parse(value.ToString()!);
            else if (underlying == typeof(string))
                result = value.ToString();
            else if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(underlying))
                result = Convert.ChangeType(value, underlying);
            else
                return false;
            return true;
        }
        catch (Exception ex) when (ex is FormatException or InvalidCastException or OverflowException or ArgumentException)
        {
            return false;
        }
    }
}
