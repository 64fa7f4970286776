/*
 * Describes one map layer by its provider, name, tile edition numbers, attribution and
 * description.
 */
using System.Collections.Generic;

namespace AutoUpdater
{
    public interface IMapLayer
    {
        string Provider { get; }

        string Name { get; }
        IEnumerable<EditionNumber> Tiles { get; }

        string Attribution { get; }

        string Description { get; }
    }
}
