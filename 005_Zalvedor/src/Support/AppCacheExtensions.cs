using System;
using System.Threading.Tasks;
using LazyCache;
using Microsoft.Extensions.Caching.Memory;

namespace Support
{
    /// <summary>
    /// Cache calls that give each entry its size, which a size-limited memory cache requires.
    /// </summary>
    internal static class AppCacheExtensions
    {
        public static T GetOrAdd<T>(this IAppCache cache, string key, Func<T> addItemFactory, long size)
            => cache.GetOrAdd(key, addItemFactory, new MemoryCacheEntryOptions { Size = size });

        public static Task<T> GetOrAddAsync<T>(this IAppCache cache, string key, Func<Task<T>> addItemFactory, long size)
            => cache.GetOrAddAsync(key, addItemFactory, new MemoryCacheEntryOptions { Size = size });
    }
}
