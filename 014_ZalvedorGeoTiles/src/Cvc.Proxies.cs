using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
namespace Zalvedor.Draw.Cvc
{
    internal sealed class StreamReader
    {
        internal static byte[] cb90044430d857bc9427981d4789dbc45(long keyId, Stream input) { return KeyBlobDecoder.Decode(keyId, input); }
    }
    internal sealed class StringHelper
    {
        internal static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
    }
    internal sealed class ViewportIndexFactory
    {
        internal static bool Invoke(Viewport viewport) { return viewport.IncludeLocalAreas; }
    }
    internal sealed class ViewportIndex
    {
        internal static void Invoke(Viewport viewport, bool value) { viewport.IncludeLocalAreas = value; }
    }
    internal sealed class ViewportCheck
    {
        internal static bool Invoke(Viewport viewport) { return viewport.IncludeHazardZones; }
    }
    internal sealed class ZoomIndex
    {
        internal static void Invoke(Viewport viewport, bool value) { viewport.IncludeHazardZones = value; }
    }
    internal sealed class ZoomCheck
    {
        internal static bool Invoke(Viewport viewport) { return viewport.IncludeOutlines; }
    }
    internal sealed class ViewportFilter
    {
        internal static void Invoke(Viewport viewport, bool value) { viewport.IncludeOutlines = value; }
    }
    internal sealed class LabelCheck
    {
        internal static bool Invoke(Viewport viewport) { return viewport.IncludeAvalancheZones; }
    }
    internal sealed class ZoomFilter
    {
        internal static void Invoke(Viewport viewport, bool value) { viewport.IncludeAvalancheZones = value; }
    }
    internal sealed class MarkerCheck
    {
        internal static bool Invoke(Viewport viewport) { return viewport.IncludeNationalBorders; }
    }
    internal sealed class MarkerFilter
    {
        internal static void Invoke(Viewport viewport, bool value) { viewport.IncludeNationalBorders = value; }
    }
    internal sealed class FeatureSink
    {
        internal static void Invoke(TileSource source, Viewport viewport) { source.InclusionSettings = viewport; }
    }
    internal sealed class ItemReader
    {
        internal static IEnumerable<Item> Read(ref TileSource.PolygonShape tile) { return tile.Areas ?? Enumerable.Empty<Item>(); }
    }
    internal sealed class ShapeReader
    {
        internal static IEnumerable<Shape> Read(ref TileSource.PolygonShape tile) { return tile.Outlines ?? Enumerable.Empty<Shape>(); }
    }
    internal sealed class MarkerReader
    {
        internal static IEnumerable<Shape> Read(ref TileSource.LineShape marker) { return marker.Lines ?? Enumerable.Empty<Shape>(); }
    }
    internal sealed class ItemListReader
    {
        internal static List<Shape> Read(ref TileSource.PolygonShape tile) { return tile.Outlines; }
    }
    internal sealed class FeatureList
    {
        internal static void Invoke(ScaledItem item, List<Shape> outlines) { item.Outlines = outlines; }
    }
    internal sealed class ItemWrapper
    {
        internal static Colour Invoke(MapStyle style) { return style.DepthShadingColour; }
    }
    internal sealed class ZoomItemWrapper
    {
        internal static Colour Invoke(MapStyle style) { return style.LandColour; }
    }
    internal sealed class ItemScaler
    {
        internal static Colour Invoke(MapStyle style) { return style.LakeColour; }
    }
    internal sealed class ShapeWrapper
    {
        internal static Colour Invoke(MapStyle style) { return style.LandOutlineColour; }
    }
    internal sealed class ShapeScaler
    {
        internal static double Invoke(MapStyle style) { return style.LandOutlineStrokeThickness; }
    }
    internal sealed class LabelWrapper
    {
        internal static Colour Invoke(MapStyle style) { return style.LakeOutlineColour; }
    }
    internal sealed class LabelScaler
    {
        internal static double Invoke(MapStyle style) { return style.LakeOutlineStrokeThickness; }
    }
    internal sealed class MarkerWrapper
    {
        internal static Colour Invoke(MapStyle style) { return style.BorderColour; }
    }
    internal sealed class MarkerScaler
    {
        internal static double Invoke(MapStyle style) { return style.BorderStrokeThickness; }
    }
    internal sealed class GlyphWrapper
    {
        internal static Colour Invoke(MapStyle style) { return style.RiverColour; }
    }
    internal sealed class GlyphScaler
    {
        internal static double Invoke(MapStyle style) { return style.RiverStrokeThickness; }
    }
    internal sealed class LandOutlineColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, Colour value) { style.LandOutlineColour = value; }
    }
    internal sealed class LandOutlineThicknessBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, double value) { style.LandOutlineStrokeThickness = value; }
    }
    internal sealed class LandColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, Colour value) { style.LandColour = value; }
    }
    internal sealed class LakeColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, Colour value) { style.LakeColour = value; }
    }
    internal sealed class LakeOutlineColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, Colour value) { style.LakeOutlineColour = value; }
    }
    internal sealed class LakeOutlineThicknessBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, double value) { style.LakeOutlineStrokeThickness = value; }
    }
    internal sealed class DepthShadingColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, Colour value) { style.DepthShadingColour = value; }
    }
    internal sealed class BorderThicknessBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, double value) { style.BorderStrokeThickness = value; }
    }
    internal sealed class c4bcc65e0882d0fdeb76435695a595597
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, double value) { style.RiverStrokeThickness = value; }
    }
    internal sealed class BorderColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, double value) { style.BorderStrokeThickness = value; }
    }
    internal sealed class RiverColourBinder
    {
        internal static void c52b49f988451c74482945978fe9f4100(MapStyle style, double value) { style.RiverStrokeThickness = value; }
    }
    /// <summary>
    /// The named colours and widths MapStyle starts from. Their values are not in the tree, so each
    /// throws; MapStyle also reads hidden data in the same constructor.
    /// </summary>
    internal sealed class StyleKeys
    {
        internal static Colour c5d911bcfb5ac43d5364eb96aa812d2d0 { get { throw NotInTree(); } }
        internal static double c2447508fdb91b067be61aaaae15dee5a { get { throw NotInTree(); } }
        internal static Colour cb1428261d6afdb35a06d9a3c8df70e33 { get { throw NotInTree(); } }
        internal static Colour c8e7d67685bc0a1b592c347577834d823 { get { throw NotInTree(); } }
        internal static double ce6e2476999c13df28709dc16339308ea { get { throw NotInTree(); } }
        internal static Colour ce08cfad5a0431f686c6ecd63a72b9269 { get { throw NotInTree(); } }
        private static System.NotSupportedException NotInTree() { return new System.NotSupportedException("MapStyle's default colours and widths are not in the tree."); }
    }
    internal sealed class AppDomainProvider
    {
        internal static AppDomain c52b49f988451c74482945978fe9f4100() { return AppDomain.CurrentDomain; }
    }
    internal sealed class AppDomainRegistrar
    {
        internal static void c346ceda8bbdb86cf1d909e3fcced6f6d(AppDomain domain, ResolveEventHandler handler) { domain.AssemblyResolve += handler; }
    }
    internal sealed class AppDomainHandlerRegistrar
    {
        internal static void c346ceda8bbdb86cf1d909e3fcced6f6d(AppDomain domain, ResolveEventHandler handler) { domain.AssemblyResolve += handler; }
    }
    internal sealed class ExecutingAssemblyProvider
    {
        internal static Assembly c52b49f988451c74482945978fe9f4100() { return Assembly.GetExecutingAssembly(); }
    }
    internal sealed class AssemblyFromNameLoader
    {
        internal static Assembly c52b49f988451c74482945978fe9f4100(string name) { return Assembly.LoadFrom(name); }
    }
    internal sealed class AssemblyFromBytesLoader
    {
        internal static Assembly c52b49f988451c74482945978fe9f4100(byte[] data) { return Assembly.Load(data); }
    }
    internal sealed class StringEqualityChecker
    {
        internal static bool c346ceda8bbdb86cf1d909e3fcced6f6d(string a, string b) { return a.Equals(b); }
    }
    internal sealed class StringEqualityComparer
    {
        internal static bool c52b49f988451c74482945978fe9f4100(string a, string b) { return string.Equals(a, b); }
    }
    internal sealed class ResolveEventArgsNameProvider
    {
        internal static string c346ceda8bbdb86cf1d909e3fcced6f6d(ResolveEventArgs args) { return args.Name; }
    }
    internal sealed class ManifestResourceOpener
    {
        internal static Stream c346ceda8bbdb86cf1d909e3fcced6f6d(Assembly assembly, string name) { return assembly.GetManifestResourceStream(name); }
    }
    internal sealed class AssemblyFullNameProvider
    {
        internal static string c346ceda8bbdb86cf1d909e3fcced6f6d(Assembly assembly) { return assembly.FullName; }
    }
    internal sealed class StringIndexOf
    {
        internal static int c346ceda8bbdb86cf1d909e3fcced6f6d(string text, char value) { return text.IndexOf(value); }
    }
    internal sealed class StringSubstring
    {
        internal static string c346ceda8bbdb86cf1d909e3fcced6f6d(string text, int start, int length) { return text.Substring(start, length); }
    }
    internal sealed class StringIntern
    {
        internal static string c52b49f988451c74482945978fe9f4100(string name, char suffix) { return string.Concat(name, suffix.ToString()); }
    }
    internal sealed class AssemblyNamesSplitter
    {
        internal static string[] c346ceda8bbdb86cf1d909e3fcced6f6d(Assembly assembly) { return assembly.GetReferencedAssemblies().Select(name => name.Name).ToArray(); }
    }
    internal sealed class ArrayLengthProvider
    {
        internal static int caf8989a3d468e5405ef21aaf327b4cd5(Array array) { return array.Length; }
    }
}
