// Stand-in for the maker's GALREVAN.Framework.Cache module (not available here).
using Microsoft.Extensions.Caching.Memory;

namespace GALREVAN.Framework.Cache;

public interface ICacheService
{
    /// <summary>The cached value of <paramref name="key"/>, or the factory's result, which is cached unless null.</summary>
    Task<T> GetOrCreate<T>(string key, Func<Task<T>> factory);
    Task RemoveAsync(string key);
}

/// <summary>An in-process cache on <see cref="IMemoryCache"/>.</summary>
public class MemoryCacheService : ICacheService
{
    private static readonly TimeSpan DefaultExpiration = TimeSpan.FromMinutes(30);
    private readonly IMemoryCache _cache;

    public MemoryCacheService(IMemoryCache cache)
    {
        _cache = cache;
    }

    public async Task<T> GetOrCreate<T>(string key, Func<Task<T>> factory)
    {
        if (_cache.TryGetValue(key, out var raw) && raw is T cached) return cached;
        var value = await factory();
        if (value != null) _cache.Set(key, value, DefaultExpiration);
        return value;
    }

    public Task RemoveAsync(string key)
    {
        _cache.Remove(key);
        return Task.CompletedTask;
    }
}
