using System;
using System.Threading.Tasks;
using App;

namespace Zalvedor.Nautical.Ucsx
{
    /// <summary>
    /// Connection to the chart service at one address: sends the stores' requests through an
    /// <see cref="AuthorizedHttpHandler"/> and runs the catalogue, permit and content updates.
    /// </summary>
    public sealed class UcsServiceClient : IHashService
    {
        private readonly AuthorizedHttpHandler handler;

        /// <summary>
        /// Makes the client and makes it the connection that stores built without one use.
        /// </summary>
        /// <param name="clientName">The client's name, sent as its access token.</param>
        /// <param name="baseAddress">The service address.</param>
        public UcsServiceClient(string clientName, string baseAddress)
        {
            ClientName = clientName;
            handler = new AuthorizedHttpHandler(baseAddress, new ClientNameSource(clientName));
            FrameBuffer.Buffer = this;
        }

        /// <summary>
        /// Folder of the local caches.
        /// </summary>
        public static string CacheFolder { get; set; }

        public string ClientName { get; private set; }

        IFileLoader IBlobStore.Client => handler;

        /// <summary>
        /// Downloads the catalogue into the cache when the service has a newer one.
        /// </summary>
        public Task<bool> UpdateCatalogueAsync(Guid catalogueId, FileCache store)
        {
            return new ArchiveStore(this).ContainsGuidAsync(store, catalogueId);
        }

        /// <summary>
        /// Downloads the content stored under the permit's name when the service has a newer one.
        /// </summary>
        public Task<bool> ValidatePermitAsync(FileCache2 permit, string permitName)
        {
            return new BlobStorage(this).SaveContentAsync(permit, permitName);
        }

        /// <summary>
        /// Brings the permit documents of the catalogue up to date.
        /// </summary>
        public Task<bool> UpdatePermitsAsync(Guid catalogueId, IFileStore store)
        {
            return new FileSyncService(this).ImportAsync(store, catalogueId);
        }

        /// <summary>
        /// Gives the client's name as the access token.
        /// </summary>
        private sealed class ClientNameSource : UpdateSource
        {
            private readonly string clientName;

            internal ClientNameSource(string clientName)
            {
                this.clientName = clientName;
            }

            public override Task<CacheKey> CheckForUpdateAsync()
            {
                return Task.FromResult(new CacheKey(clientName));
            }
        }
    }
}
