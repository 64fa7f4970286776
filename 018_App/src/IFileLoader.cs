using System.Threading;
using System.Threading.Tasks;

namespace App
{
    /// <summary>
    /// Loads a file for a request and provides it as a download source.
    /// </summary>
    internal interface IFileLoader
    {
        /// <summary>
        /// The token lets a caller abandon a load in progress; the returned task completes with the
        /// source once loading finishes.
        /// </summary>
        Task<IDownloadSource> LoadFileAsync(ApiRequest request, CancellationToken cancellationToken);
    }
}
