/*
 * Groups incoming packages by their version's cell and passes each group to a callback once it is
 * complete. The constructor counts how many entries belong to each cell, and OnNext adds every
 * arriving package to its cell's list under a lock. When a list reaches its count, the callback
 * gets the cell and its packages ordered by version number.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
    /// <summary>
    /// Works as an <see cref="IPackageBuilderBase"/> that collects the <see cref="InstalledPackage"/> items per key and
    /// delivers each group, ordered by revision, as soon as all expected packages of that group have arrived.
    /// </summary>
    public sealed class PageGroupingObserver : IPackageBuilderBase
    {
        private Action<IMetric, IEnumerable<InstalledPackage>> _groupReady;
        private Dictionary<IMetric, int> _expectedCounts;
        private Dictionary<IMetric, List<InstalledPackage>> _received = new Dictionary<IMetric, List<InstalledPackage>>();
        private object _sync = new object();

        public PageGroupingObserver(IEnumerable<PackageEntry> entries, Action<IMetric, IEnumerable<InstalledPackage>> groupReady)
        {
            _groupReady = groupReady;
            // For example, two entries whose versions share one cell give that cell an expected
            // count of 2.
            _expectedCounts = entries
                .Select(entry => entry.Version)
                .GroupBy(version => version.Cell)
                .ToDictionary(group => group.Key, group => group.Count());
        }

        public void OnNext(InstalledPackage package)
        {
            IMetric key = package.Version.Cell;
            lock (_sync)
            {
                package.DisposeAfterInstallation = Constants.GetInt32(1076) != 0;
                List<InstalledPackage> packages;
                if (!_received.TryGetValue(key, out packages))
                {
                    packages = new List<InstalledPackage>();
                    _received.Add(key, packages);
                }
                packages.Add(package);
                // The indexer throws when the package's cell was not among the constructor
                // entries; since this needs exact equality, arrivals past the count never fire the
                // group again.
                if (packages.Count == _expectedCounts[key])
                {
                    _groupReady(key, packages.OrderBy(item => item.Version.VersionNumber));
                }
            }
        }
    }
}
