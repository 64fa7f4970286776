/*
 * Refreshes one cached entry in two round trips. A first request carries the entry's current stamp
 * and decides whether anything changed. Only then does a second request download the content,
 * which is buffered in memory and stored under the key with the stamp the first response returned.
 */
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

namespace App
{
    public sealed class BlobStorage
    {
        private readonly IHashService hashService;

        public BlobStorage(IHashService hashService)
        {
            this.hashService = hashService;
        }

        public async Task<bool> SaveContentAsync(
            FileCache2 repository,
            string key)
        {
            YearWeek cachedStamp = repository.GetEntry(key);
            // Fallback stamp, replaced by the first response's Info whenever that response is
            // neither 304 nor 404.
            YearWeek stamp = OptionsReader.Options;

            using (IDownloadSource response = await this.hashService.Client
                .LoadFileAsync(
                    EventBuilder.CreateStampedEvent(repository.Provider, key, cachedStamp),
                    CancellationToken.None)
                .ConfigureAwait(false))
            {
                response.Reset();
                if (response.StatusCode == HttpStatusCode.NotModified
                    || response.StatusCode == HttpStatusCode.NotFound)
                {
                    // Returning false skips the download and leaves the repository untouched.
                    return false;
                }

                stamp = response.Info;
            }

            using (IDownloadSource source = await this.hashService.Client
                .LoadFileAsync(
                    EventBuilder.CreateStampedItem(repository.Provider, key, cachedStamp),
                    CancellationToken.None)
                .ConfigureAwait(false))
            {
                source.Reset();
                using (MemoryStream buffer = new MemoryStream())
                {
                    await source.UploadAsync(buffer, CancellationToken.None, null).ConfigureAwait(false);
                    // Copying leaves the position at the end, so rewinding lets Store read from
                    // the first byte.
                    buffer.Seek(0, SeekOrigin.Begin);
                    repository.Store(key, stamp, buffer);
                }

                return true;
            }
        }
    }
}
