/*
 * Serializes loading of a CacheKey from an UpdateSource behind a one-slot semaphore and keeps the
 * result in a field. FetchPageAsync returns the stored key when one is set and otherwise loads
 * under the gate, while PrefetchAsync always reloads under the same gate. TokenUnavailable records
 * whether the latest load threw.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    internal sealed class PageGate
    {
        private UpdateSource source;
        private CacheKey cached;
        private bool tokenUnavailable;
        private SemaphoreSlim gate = new SemaphoreSlim(1);

        public PageGate(UpdateSource source)
        {
            this.source = source;
        }

        public bool TokenUnavailable
        {
            get { return tokenUnavailable; }
            private set { tokenUnavailable = value; }
        }

        internal async Task<CacheKey> FetchPageAsync()
        {
            if (cached != null)
            {
                return cached;
            }

            try
            {
                await gate.WaitAsync();
                // Checked again after acquiring the gate, since a caller that held it may have
                // stored a key while this one waited.
                if (cached != null)
                {
                    return cached;
                }
                return await LoadPageAsync();
            }
            finally
            {
                gate.Release();
            }
        }

        private async Task<CacheKey> LoadPageAsync()
        {
            // The field holds UnsetCacheKey.Value while the check runs, and keeps it if the check
            // throws.
            cached = UnsetCacheKey.Value;
            try
            {
                cached = await source.CheckForUpdateAsync();
                TokenUnavailable = false;
                return cached;
            }
            catch (Exception ex)
            {
                TokenUnavailable = true;
                throw new InvalidOperationException(StringTable.Get(12100), ex);
            }
        }

        internal async Task PrefetchAsync()
        {
            // Unlike FetchPageAsync, no stored key is consulted: each call waits for the gate and
            // then reloads.
            await gate.WaitAsync();
            try
            {
                await LoadPageAsync();
            }
            finally
            {
                gate.Release();
            }
        }
    }
}
