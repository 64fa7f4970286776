#pragma warning disable SA1503
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Update source returning a fixed CacheKey.
    /// </summary>
    public sealed class StaticUpdateSource : UpdateSource
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="StaticUpdateSource"/> class.
        /// </summary>
        public StaticUpdateSource()
        {
        }

        #region NO_ASYNC
        #pragma warning disable VSTHRD200 // Use "Async" suffix for async methods
        /// <summary>
        /// Asynchronously returns CacheKey.
        /// </summary>
        /// <returns>CacheKey.</returns>
        public override async Task<CacheKey> CheckForUpdateAsync()
        {
            // There is no await, so this completes synchronously and hands back an already
            // finished task. Every call wraps the same built-in message value, so it serves as a
            // fixed key.
            return new CacheKey(Messages.UkhoFetchS102MetadataResponse);
        }
        #endregion
    }
}
#pragma warning restore SA1503
