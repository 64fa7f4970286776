using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace App
{
    /// <summary>Stores string settings by key (SettingsStore).</summary>
    public interface ISettingsProvider
    {
        void SaveSetting(string key, string value);

        string LoadSetting(string key);
    }

    /// <summary>
    /// The message log (DocumentStore). Callers also use it as Reports, ClearMessages, Publish and
    /// Submit: those names read and write the same log.
    /// </summary>
    public interface IDocumentStore
    {
        IEnumerable<DocumentItem> Items { get; }

        void Clear();

        void Add(DocumentItem item, bool isNew);

        void Reload();

        IEnumerable<DocumentItem> Reports
        {
            get { return Items; }
        }

        void ClearMessages()
        {
            Clear();
        }

        void Publish(DocumentItem item, bool isNew)
        {
            Add(item, isNew);
        }

        void Submit(DocumentItem item, bool isNew)
        {
            Add(item, isNew);
        }
    }

    /// <summary>The feed catalogue (FeedSource): one store read and written through.</summary>
    public interface IFeedSource
    {
        void Load();

        IFeedReader Reader { get; }

        IFeedWriter Writer { get; }
    }

    /// <summary>
    /// Catalogue and permit synchronisation (CatalogueSyncService). The view models read its state
    /// under several names; each alias below reads the member it stands for.
    /// </summary>
    public interface ICatalogueSyncService
    {
        UcsServiceClient GetOrCreateUcsClient(string environment);

        PermitHandle GetPermit(Guid catalogueId);

        Task CheckCatalogueAsync(bool interactive);

        void RunCatalogueCheck();

        Task CheckPermitsAsync(bool interactive);

        void SyncCatalogue();

        DateTime? CatalogueCheckedOn { get; }

        DateTime CatalogueChecked { get; set; }

        bool IsCatalogueAvailable { get; }

        ReconciliationSet Reconciliation { get; set; }

        ReconciliationSet ReconciliationAll { get; set; }

        CatalogueStore CatalogueStore { get; }

        PermitStore PermitStore { get; }

        bool IsAvailable
        {
            get { return IsCatalogueAvailable; }
        }

        bool IsReady
        {
            get { return IsCatalogueAvailable; }
        }

        bool IsConnected
        {
            get { return IsCatalogueAvailable; }
        }

        bool HasBeenUpdated
        {
            get { return CatalogueCheckedOn.HasValue; }
        }

        DateTime LastChecked
        {
            get { return CatalogueChecked; }
        }

        DateTime LastSynchronised
        {
            get { return CatalogueChecked; }
        }

        DateTime LastUpdateTime
        {
            get { return CatalogueCheckedOn ?? DateTime.MinValue; }
        }

        ReconciliationSet PendingReconciliation
        {
            get { return ReconciliationAll; }
        }

        Task RefreshAsync(bool interactive)
        {
            return CheckCatalogueAsync(interactive);
        }

        Task RefreshCatalogueAsync(bool interactive)
        {
            return CheckCatalogueAsync(interactive);
        }

        /// <summary>The rebuild of the reconciliation after the chart view or the route planner changed the selection.</summary>
        void Synchronize()
        {
            SyncCatalogue();
        }

        void Refresh()
        {
            SyncCatalogue();
        }

        /// <summary>The update check of the main window: the version check runs first in the catalogue check.</summary>
        Task CheckForUpdatesAsync(bool interactive)
        {
            return CheckCatalogueAsync(interactive);
        }

        /// <summary>After the cache is cleared: forgets when the catalogue was checked and checks it again.</summary>
        Task ResetAsync(bool interactive)
        {
            CatalogueChecked = DateTime.MinValue;
            return CheckCatalogueAsync(interactive);
        }

        ReconciliationSet GetHeldSet()
        {
            return Reconciliation;
        }

        ReconciliationSet GetOutOfDateSet()
        {
            return ReconciliationAll;
        }

        void Reload()
        {
            SyncCatalogue();
        }

        /// <summary>The names of the held cells (CatalogueSyncService).</summary>
        IEnumerable<string> GetExistingCells(string dataSetVersion);

        /// <summary>The names of the cells the permits license (CatalogueSyncService).</summary>
        IEnumerable<string> GetLicensedCells(string dataSetVersion);

        /// <summary>Rebuilds the reconciliation from the stored catalogues.</summary>
        void Reset()
        {
            SyncCatalogue();
        }

        Task LoadAsync(bool interactive)
        {
            return CheckCatalogueAsync(interactive);
        }

        /// <summary>The catalogue sources, permits and permit entries under the export dialog's names.</summary>
        CatalogueStore Sources
        {
            get { return CatalogueStore; }
        }

        PermitHandle GetPermits(Guid catalogueId)
        {
            return GetPermit(catalogueId);
        }

        PermitStore Entries
        {
            get { return PermitStore; }
        }

        DateTime? LastUpdated
        {
            get { return CatalogueCheckedOn; }
        }
    }

    /// <summary>
    /// The selection state (ShellState): the selected shape and the cell selection. Callers name
    /// the shape HighlightBrush, Shape, Region or CoverageArea, and the cell selection AccentBrush,
    /// Selection, LastResult or CellSelection.
    /// </summary>
    public interface Feature
    {
        FeatureShape HighlightBrush { get; set; }

        EmptyResult AccentBrush { get; set; }

        /// <summary>Whether the service can be reached (AppInfo.Connection).</summary>
        bool IsOnline
        {
            get { return AppInfo.Connection != null && AppInfo.Connection.IsOnline; }
        }

        FeatureShape Shape
        {
            get { return HighlightBrush; }
            set { HighlightBrush = value; }
        }

        FeatureShape Region
        {
            get { return HighlightBrush; }
            set { HighlightBrush = value; }
        }

        FeatureShape CoverageArea
        {
            get { return HighlightBrush; }
        }

        EmptyResult Selection
        {
            get { return AccentBrush; }
            set { AccentBrush = value; }
        }

        EmptyResult LastResult
        {
            get { return AccentBrush; }
            set { AccentBrush = value; }
        }

        EmptyResult CellSelection
        {
            get { return AccentBrush; }
            set { AccentBrush = value; }
        }

        /// <summary>The chart service's address, which the test dialog checks.</summary>
        string ServiceUrl
        {
            get { return AppSettings.ServerUrl; }
        }
    }
}
