// Stand-in for the activation / licence server side, which is not in the tree: it always refuses.
// Nothing here grants a licence: IsActivated stays false, ActivateAsync throws, the licence and
// lease carry no dates (the lease's pieces are the real permit store), it names no licensed product, and the
// permit filter matches no entry.
using System;
using System.Threading.Tasks;

namespace App
{
    /// <summary>The activation state (AppInfo.Current) and its permit filter.</summary>
    internal sealed class Activation
    {
        public bool IsActivated
        {
            get { return false; }
        }

        /// <summary>Which entries the licence permits (AppInfo.Current.Filter / Configuration.FileFilter).</summary>
        public IEntryFilter Filter
        {
            get { return NoPermits.Instance; }
        }

        public IEntryFilter FileFilter
        {
            get { return Filter; }
        }

        /// <summary>The licensed product (AppState.ActiveProduct): none, since no licence is granted.</summary>
        public string Product
        {
            get { return null; }
        }

        public Task ActivateAsync(string number)
        {
            return Task.FromException(new InvalidOperationException());
        }

        private sealed class NoPermits : IEntryFilter
        {
            internal static readonly NoPermits Instance = new NoPermits();

            public bool Matches(IMetric metric)
            {
                return false;
            }
        }
    }

    /// <summary>The licence shown in the About view (AppInfo.Licence).</summary>
    internal sealed class Licence
    {
        public string Location { get; private set; }

        public DateTime ExpiryDate { get; private set; }

        public DateTime ExpiryDateMaintenance { get; private set; }
    }

    /// <summary>
    /// The lease (AppInfo.Leasing): its pieces are the entries of the permit store that the
    /// catalogue service keeps; the lease itself carries no expiry here.
    /// </summary>
    internal sealed class Leasing
    {
        public DateTime? ExpiryDate { get; private set; }

        public PermitStore Pieces
        {
            get { return AppInfo.CatalogueSyncService.PermitStore; }
        }
    }
}
