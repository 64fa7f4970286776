/*
 * Reset calls Cleanup on each of the five tracked shape lists and ignores each result;
 * InclusionSettings stays as it was.
 */
namespace Tiles;

using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using Zalvedor.Core.Geo;

public sealed partial class FeatureTileLayer
{
    public void Reset()
    {
        _ = _polygons.Cleanup();
        _ = _localAreas.Cleanup();

        _ = _nationalBorders.Cleanup();
        _ = _avalancheZones.Cleanup();

        _ = _hazardZones.Cleanup();
    }
}
