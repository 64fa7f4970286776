/*
 * Sorts tile sources into five typed shape lists. ProcessTiles hands each source to ProcessTile,
 * which branches on the source's projection level and then its settings name: fourth-level names
 * become line shapes and third-level names become polygon shapes, most of them gated by an
 * InclusionRules flag. Each shape is built by asking the selector to turn the source's tiles
 * around its bounds into areas or outline segments. AddShape then keeps only shapes with enough
 * parts, so results build up across Query calls in the lists exposed as read-only properties.
 */
namespace Tiles;

using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Zalvedor.Core.Geo;

public sealed partial class FeatureTileLayer
{
    /// <summary>
    /// The constructor creates all five lists, ProcessTile fills them through AddShape, and Reset
    /// runs Cleanup on each.
    /// </summary>
    private TrackedList<PolygonShape> _polygons;
    private TrackedList<PolygonShape> _localAreas;
    private TrackedList<LineShape> _nationalBorders;
    private TrackedList<LineShape> _avalancheZones;
    private TrackedList<PolygonShape> _hazardZones;

    public InclusionRules InclusionSettings
    {
        get => _inclusionSettings;
        set => _inclusionSettings = value;
    }

    public IReadOnlyList<PolygonShape> Polygons => _polygons;
    public IReadOnlyList<PolygonShape> LocalAreas => _localAreas;
    public IReadOnlyList<LineShape> NationalBorders => _nationalBorders;
    public IReadOnlyList<LineShape> AvalancheZones => _avalancheZones;
    public IReadOnlyList<PolygonShape> HazardZones => _hazardZones;

    /// <summary>
    /// The flags are read for each tile as it is processed, so assigning new rules affects only
    /// tiles handled afterwards.
    /// </summary>
    private InclusionRules _inclusionSettings = new();

    public FeatureTileLayer()
    {
        _polygons = new();
        _localAreas = new();

        _nationalBorders = new();
        _avalancheZones = new();

        _hazardZones = new();
    }

    /// <summary>
    /// Picks the target list and shape kind from the level and the name; any other level, a null
    /// name or an unlisted name adds nothing.
    /// </summary>
    private void ProcessTile<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        var level = source.Projection;

        // Fourth-level sources only ever produce line shapes, and the return keeps them out of the
        // third-level checks.
        if (level == Level.Fourth)
        {
            if (source.Settings.Name is { } areaCategory)
            {
                switch (areaCategory)
                {
                    case "national":
                        if (InclusionSettings.IncludeNationalBorders)
                        {
                            AddShape(_nationalBorders, CreateLineShape(selector,
                                source));
                        }

                        break;

                    case "avalanche/avalanche hazard zone":
                        if (InclusionSettings.IncludeAvalancheZones)
                        {
                            AddShape(_avalancheZones, CreateLineShape(selector,
                                source));
                        }

                        break;
                }
            }

            return;
        }

        // Third-level sources only ever produce polygon shapes.
        if (level == Level.Third)
        {
            if (source.Settings.Name is { } lineCategory)
            {
                switch (lineCategory)
                {
                    case "state/autonomous area":
                        // State or autonomous areas are always collected because no inclusion flag
                        // guards them; IncludeOutlines only decides whether outline segments are
                        // gathered as well.
                        AddShape(_polygons, InclusionSettings.IncludeOutlines ? CreatePolygonWithOutlines(selector, source) : CreatePolygon(selector, source));

                        break;

                    case "county/district":
                        if (InclusionSettings.IncludeLocalAreas)
                        {
                            AddShape(_localAreas, InclusionSettings.IncludeOutlines ? CreatePolygonWithOutlines(selector, source) : CreatePolygon(selector, source));
                        }

                        break;

                    case "cyclone/hurricane hazard zone":
                        if (InclusionSettings.IncludeHazardZones)
                        {
                            // Hazard zones never get outlines, whatever IncludeOutlines says.
                            AddShape(_hazardZones, CreatePolygon(selector, source));
                        }

                        break;
                }
            }

            return;
        }
    }

    private void AddShape(TrackedList<LineShape> target, LineShape shape)
    {
        // A line shape needs at least three segments: for example, a shape with 2 segments is
        // dropped, as is one with an empty list.
        if (shape.Lines is not null && shape.Lines.Count > 2)
        {
            _ = target.Add(shape);
        }
    }

    private void AddShape(TrackedList<PolygonShape> target, PolygonShape shape)
    {
        // Because && binds tighter than ||, a polygon is kept when it has at least four areas or
        // at least three outlines: 2 areas with 3 outlines passes, while 3 areas with null
        // outlines fails.
        if (shape.Areas is not null && shape.Areas.Count > 3 ||
            shape.Outlines is not null &&
            shape.Outlines.Count > 2)
        {
            _ = target.Add(shape);
        }
    }

    private List<AreaShape> GetAreas<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        AreaShape area;

        // This stays null until the first area matches, so the method returns null rather than an
        // empty list when no sub-feature yields an area.
        var items = (List<AreaShape>?)null;

        // Areas come from the tiles between Bounds and SearchBounds, while GetOutlines uses
        // GetTiles and GetLines uses GetTilesNear, both with Bounds only.
        foreach (var subFeature in source.GetTilesBetween(selector.Bounds, selector.SearchBounds))
        {
            if (selector.TryGetArea(out area, subFeature))
            {
                items ??= new();
                items.Add(area);
            }
        }

        return items;
    }

    private IEnumerable<OutlineSegment> GetOutlines<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        foreach (var outline in source.GetTiles(selector.Bounds))
        {
            if (selector.TryGetOutline(out var geoOutline, outline))
            {
                yield return geoOutline;
            }
        }
    }

    private PolygonShape CreatePolygonWithOutlines<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        // The collection expression runs the lazy outline enumeration to the end and stores the
        // result as a list, so outlines are never null on this path.
        return new(source, GetAreas(selector, source), [..GetOutlines(selector, source)]);
    }

    private PolygonShape CreatePolygon<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        // Outlines are null here, so AddShape keeps this polygon only on its area count.
        return new(source, GetAreas(selector, source), null);
    }

    private LineShape CreateLineShape<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        // The segment list is always created here, even when empty, so AddShape's check depends
        // only on the count.
        return new(source, [..GetLines(selector, source)]);
    }

    private IEnumerable<OutlineSegment> GetLines<T>(FeatureSelector<T> selector, ITileSource<T> source)
    {
        foreach (var line in source.GetTilesNear(selector.Bounds))
        {
            if (selector.TryGetOutline(out var geoLine, line))
            {
                yield return geoLine;
            }
        }
    }

    /// <summary>
    /// Sources are handled in enumeration order, and shapes from every source are appended to the
    /// same shared lists.
    /// </summary>
    private void ProcessTiles<T>(FeatureSelector<T> selector, MapLayer layer, IEnumerable<ITileSource<T>> sources)
    {
        foreach (var geoOutline in sources)
        {
            ProcessTile(selector, geoOutline);
        }
    }
}
