using System;
using System.Threading.Tasks;
using Lanbezo.Core.Models;
using ServiceAgent.Catenc;

namespace AutoUpdater
{
    /// <summary>
    /// In original AVCS format.
    /// </summary>
    public interface IAvcsService
    {
        #region Methods

        /// <summary>
        /// Compares the currently stored client catalogue fileTime against the server catalogue fileTime.
        /// Asynchronously fetches the server catalogue, if newer, decompresses it, then saves to data file, 
        /// and 'touches' the chart catalogue(s) so they can be reloaded from the file.
        /// </summary>
        /// <param name="isForced">Whether to fetch the catalogue even if the stored one is current.</param>
        Task GetCatalogueUpdateAsync(bool isForced);

        /// <summary>
        /// Redeems the key for an AVCS permit. This increments redemption by one.
        /// Requires credentials.
        /// </summary>
        /// <param name="key">The license key.</param>
        /// <returns></returns>
        CatencKeyPermitFile KeyToPermit(string key);

        /// <summary>
        /// Check the read-only status of key at the server, but can block waiting for credentials.
        /// This is closely congruent to <see cref="KeyToPermit"/>.
        /// Requires credentials.
        /// </summary>
        /// <param name="key">The license key.</param>
        /// <returns></returns>
        AvcsPermitKeyValidationResponse KeyToStatus(Guid key);

        /// <summary>
        /// This method is for the case when a new catalogue becomes available and one logs out and into a different account.
        /// Does not get a new catalogue update.
        /// </summary>
        void CatalogueResetForceRefresh();

        #endregion

        #region Properties

        /// <summary>
        /// Gets the date-time at which the catalogue was most recently downloaded or checked.
        /// </summary>
        DateTime? CatalogueDownloaded { get; }

        /// <summary>
        /// Gets the date-time at which the catalogue was checked against server -- if catalogue is outdated it is replaced.
        /// </summary>
        DateTime CatalogueChecked { get; }

        /// <summary>
        /// Gets a value indicating whether this <see cref="IAvcsService"/> has an internet connection (or cached data).
        /// </summary>
        /// <value>
        ///   <c>true</c> if this <see cref="IAvcsService"/> has service; otherwise, <c>false</c>.
        /// </value>
        bool HasService { get; }

        /// <summary>
        /// Gets a reconciliation object for permitted cells vs available cells.
        /// </summary>
        CellReconciliation Reconciliation { get; }

        /// <summary>
        /// Gets a reconciliation object for all cells vs available cells.
        /// </summary>
        CellReconciliation ReconciliationAll { get; }

        /// <summary>
        /// Gets the catalogue data store.
        /// </summary>
        CatalogueStore CatalogueStore { get; }

        /// <summary>
        /// Gets the permit data store.
        /// </summary>
        CatencKeyPermitFileStore PermitStore { get; }

        #endregion
    }
}
