using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Source of the cache key used to detect available updates.
    /// </summary>
    public abstract class UpdateSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateSource"/> class.
        /// </summary>
        protected UpdateSource()
        {
        }

        /// <summary>
        /// Asynchronously returns the current CacheKey.
        /// </summary>
        /// <returns>CacheKey.</returns>
        public abstract Task<CacheKey> CheckForUpdateAsync();
    }
}
