using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.S63;

namespace Licensing
{
    /// <summary>
    /// The cell permits a provider issues keys from, held as the S-63 permit collection.
    /// </summary>
    public sealed class ResourceSource
    {
        private readonly PermitCollection permits;

        public ResourceSource(PermitCollection permits)
        {
            this.permits = permits ?? throw new ArgumentNullException(nameof(permits));
        }

        /// <summary>
        /// Binds the source's permits to a hardware ID: a permit not issued for it throws.
        /// </summary>
        public ResourceSource(ResourceSource source, HardwareId hardwareId)
        {
            permits = source.permits.EnsureS63Identity(hardwareId);
        }

        /// <summary>
        /// One entry per permit, each read as a LicenseKey.
        /// </summary>
        public IEnumerable<ResourceEntry> Entries
        {
            get { return permits.Select(entry => new ResourceEntry(new LicenseKey(entry.Permit.ToString()))).ToList(); }
        }
    }

    public sealed class ResourceEntry
    {
        public ResourceEntry(LicenseKey record)
        {
            Record = record;
        }

        public LicenseKey Record { get; }
    }
}
