/*
 * Two Query overloads, one for SPoint features and one for Edge features, both pass the selector,
 * layer and sources on to the shared generic ProcessTiles, which adds matching shapes to this
 * layer's lists.
 */
namespace Tiles;

using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Zalvedor.Core.Geo;

public sealed partial class FeatureTileLayer
{
    public void Query(FeatureSelector<SPoint> selector, MapLayer layer, IEnumerable<ITileSource<SPoint>> sources)
    {
        ProcessTiles(selector, layer,
            sources);
    }

    public void Query(FeatureSelector<Edge> selector, MapLayer layer, IEnumerable<ITileSource<Edge>> sources)
    {
        ProcessTiles(selector, layer,
            sources);
    }
}
