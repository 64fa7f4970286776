/*
 * Contract for an enumerable catalog of map entries that registers area creation logs, lists
 * layers, refreshes, and exposes its root and timestamps.
 */
using System;
using System.Collections.Generic;

namespace AutoUpdater
{
    public interface IMapCatalog : ICatalogSource, IEnumerable<IMapEntry>, ICatalogState
    {
        string Root { get; }

        void Register ( AreaCreationLog log );

        IEnumerable<IMapLayer> GetLayers ();

        void Refresh ();

        DateTime CreatedAt { get; }

        DateTime UpdatedAt { get; }
    }
}
