// Stand-in for the maker's GALREVAN.Framework.Cache module (not available here).
using System.Collections.Concurrent;
using Microsoft.Extensions.Caching.Memory;

namespace GALREVAN.Framework.Cache;

public interface ICacheService
{
    /// <summary>The cached value of <paramref name="key"/>, or the factory's result, which is cached unless null.</summary>
    Task<T> GetOrCreate<T>(string key, Func<Task<T>> factory, TimeSpan? expiration = null);
    bool TryGet<T>(string key, out T? value);
    void Set<T>(string key, T value, TimeSpan? expiration = null);
    Task RemoveAsync(string key);
    /// <summary>Removes every entry whose key starts with <paramref name="prefix"/>.</summary>
    Task RemoveByPrefixAsync(string prefix);
}

/// <summary>An in-process cache on <see cref="IMemoryCache"/>.</summary>
public class MemoryCacheService : ICacheService
{
    private static readonly TimeSpan DefaultExpiration = TimeSpan.FromMinutes(30);
    private readonly IMemoryCache _cache;
    private readonly ConcurrentDictionary<string, byte> _keys = new();

    public MemoryCacheService(IMemoryCache cache)
    {
        _cache = cache;
    }

    public async Task<T> GetOrCreate<T>(string key, Func<Task<T>> factory, TimeSpan? expiration = null)
    {
        if (TryGet<T>(key, out var cached)) return cached!;
        var value = await factory();
        if (value != null) Set(key, value, expiration);
        return value;
    }

    public bool TryGet<T>(string key, out T? value)
    {
        if (_cache.TryGetValue(key, out var raw) && raw is T typed)
        {
            value = typed;
            return true;
        }
        value = default;
        return false;
    }

    public void Set<T>(string key, T value, TimeSpan? expiration = null)
    {
        var options = new MemoryCacheEntryOptions { AbsoluteExpirationRelativeToNow = expiration ?? DefaultExpiration };
        options.RegisterPostEvictionCallback((k, _, _, _) => _keys.TryRemove((string)k, out _));
        _keys[key] = 0;
        _cache.Set(key, value, options);
    }

    public Task RemoveAsync(string key)
    {
        _cache.Remove(key);
        _keys.TryRemove(key, out _);
        return Task.CompletedTask;
    }

    public Task RemoveByPrefixAsync(string prefix)
    {
        foreach (var key in _keys.Keys.Where(k => k.StartsWith(prefix, StringComparison.Ordinal)).ToList())
        {
            _cache.Remove(key);
            _keys.TryRemove(key, out _);
        }
        return Task.CompletedTask;
    }
}
