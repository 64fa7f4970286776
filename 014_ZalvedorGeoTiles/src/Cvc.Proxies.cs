using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
namespace Zalvedor.Draw.Cvc
{
    internal sealed class BlobDecoder
    {
        internal static byte[] Decode(long keyId, Stream input) { return KeyBlobDecoder.Decode(keyId, input); }
    }
    internal sealed class StringHelper
    {
        internal static bool IsNullOrEmpty(string value) { return string.IsNullOrEmpty(value); }
    }
    internal sealed class LocalAreasFlagReader
    {
        internal static bool Get(Viewport viewport) { return viewport.IncludeLocalAreas; }
    }
    internal sealed class LocalAreasFlagWriter
    {
        internal static void Set(Viewport viewport, bool value) { viewport.IncludeLocalAreas = value; }
    }
    internal sealed class HazardZonesFlagReader
    {
        internal static bool Get(Viewport viewport) { return viewport.IncludeHazardZones; }
    }
    internal sealed class HazardZonesFlagWriter
    {
        internal static void Set(Viewport viewport, bool value) { viewport.IncludeHazardZones = value; }
    }
    internal sealed class OutlinesFlagReader
    {
        internal static bool Get(Viewport viewport) { return viewport.IncludeOutlines; }
    }
    internal sealed class OutlinesFlagWriter
    {
        internal static void Set(Viewport viewport, bool value) { viewport.IncludeOutlines = value; }
    }
    internal sealed class AvalancheZonesFlagReader
    {
        internal static bool Get(Viewport viewport) { return viewport.IncludeAvalancheZones; }
    }
    internal sealed class AvalancheZonesFlagWriter
    {
        internal static void Set(Viewport viewport, bool value) { viewport.IncludeAvalancheZones = value; }
    }
    internal sealed class NationalBordersFlagReader
    {
        internal static bool Get(Viewport viewport) { return viewport.IncludeNationalBorders; }
    }
    internal sealed class NationalBordersFlagWriter
    {
        internal static void Set(Viewport viewport, bool value) { viewport.IncludeNationalBorders = value; }
    }
    internal sealed class InclusionSettingsWriter
    {
        internal static void Set(TileSource source, Viewport viewport) { source.InclusionSettings = viewport; }
    }
    internal sealed class AreasReader
    {
        internal static IEnumerable<Item> Read(ref TileSource.PolygonShape tile) { return tile.Areas ?? Enumerable.Empty<Item>(); }
    }
    internal sealed class OutlinesReader
    {
        internal static IEnumerable<Shape> Read(ref TileSource.PolygonShape tile) { return tile.Outlines ?? Enumerable.Empty<Shape>(); }
    }
    internal sealed class LinesReader
    {
        internal static IEnumerable<Shape> Read(ref TileSource.LineShape marker) { return marker.Lines ?? Enumerable.Empty<Shape>(); }
    }
    internal sealed class OutlineListReader
    {
        internal static List<Shape> Read(ref TileSource.PolygonShape tile) { return tile.Outlines; }
    }
    internal sealed class ItemOutlinesWriter
    {
        internal static void Set(ScaledItem item, List<Shape> outlines) { item.Outlines = outlines; }
    }
    internal sealed class DepthShadingColourReader
    {
        internal static Colour Get(MapStyle style) { return style.DepthShadingColour; }
    }
    internal sealed class LandColourReader
    {
        internal static Colour Get(MapStyle style) { return style.LandColour; }
    }
    internal sealed class LakeColourReader
    {
        internal static Colour Get(MapStyle style) { return style.LakeColour; }
    }
    internal sealed class LandOutlineColourReader
    {
        internal static Colour Get(MapStyle style) { return style.LandOutlineColour; }
    }
    internal sealed class LandOutlineThicknessReader
    {
        internal static double Get(MapStyle style) { return style.LandOutlineStrokeThickness; }
    }
    internal sealed class LakeOutlineColourReader
    {
        internal static Colour Get(MapStyle style) { return style.LakeOutlineColour; }
    }
    internal sealed class LakeOutlineThicknessReader
    {
        internal static double Get(MapStyle style) { return style.LakeOutlineStrokeThickness; }
    }
    internal sealed class BorderColourReader
    {
        internal static Colour Get(MapStyle style) { return style.BorderColour; }
    }
    internal sealed class BorderThicknessReader
    {
        internal static double Get(MapStyle style) { return style.BorderStrokeThickness; }
    }
    internal sealed class RiverColourReader
    {
        internal static Colour Get(MapStyle style) { return style.RiverColour; }
    }
    internal sealed class RiverThicknessReader
    {
        internal static double Get(MapStyle style) { return style.RiverStrokeThickness; }
    }
    internal sealed class LandOutlineColourBinder
    {
        internal static void Set(MapStyle style, Colour value) { style.LandOutlineColour = value; }
    }
    internal sealed class LandOutlineThicknessBinder
    {
        internal static void Set(MapStyle style, double value) { style.LandOutlineStrokeThickness = value; }
    }
    internal sealed class LandColourBinder
    {
        internal static void Set(MapStyle style, Colour value) { style.LandColour = value; }
    }
    internal sealed class LakeColourBinder
    {
        internal static void Set(MapStyle style, Colour value) { style.LakeColour = value; }
    }
    internal sealed class LakeOutlineColourBinder
    {
        internal static void Set(MapStyle style, Colour value) { style.LakeOutlineColour = value; }
    }
    internal sealed class LakeOutlineThicknessBinder
    {
        internal static void Set(MapStyle style, double value) { style.LakeOutlineStrokeThickness = value; }
    }
    internal sealed class DepthShadingColourBinder
    {
        internal static void Set(MapStyle style, Colour value) { style.DepthShadingColour = value; }
    }
    internal sealed class BorderThicknessBinder
    {
        internal static void Set(MapStyle style, double value) { style.BorderStrokeThickness = value; }
    }
    internal sealed class RiverThicknessBinder
    {
        internal static void Set(MapStyle style, double value) { style.RiverStrokeThickness = value; }
    }
    internal sealed class BorderStrokeThicknessBinder
    {
        internal static void Set(MapStyle style, double value) { style.BorderStrokeThickness = value; }
    }
    internal sealed class RiverStrokeThicknessBinder
    {
        internal static void Set(MapStyle style, double value) { style.RiverStrokeThickness = value; }
    }
    /// <summary>
    /// The named colours and widths MapStyle starts from. Their values are not in the tree, so each
    /// throws; MapStyle also reads hidden data in the same constructor.
    /// </summary>
    internal sealed class StyleKeys
    {
        internal static Colour LandOutlineAndLakeColour { get { throw NotInTree(); } }
        internal static double LandOutlineThickness { get { throw NotInTree(); } }
        internal static Colour LandColour { get { throw NotInTree(); } }
        internal static Colour LakeOutlineColour { get { throw NotInTree(); } }
        internal static double LakeOutlineThickness { get { throw NotInTree(); } }
        internal static Colour DepthShadingColour { get { throw NotInTree(); } }
        private static System.NotSupportedException NotInTree() { return new System.NotSupportedException("MapStyle's default colours and widths are not in the tree."); }
    }
    internal sealed class AppDomainProvider
    {
        internal static AppDomain GetCurrent() { return AppDomain.CurrentDomain; }
    }
    internal sealed class AppDomainRegistrar
    {
        internal static void AddAssemblyResolve(AppDomain domain, ResolveEventHandler handler) { domain.AssemblyResolve += handler; }
    }
    internal sealed class AppDomainHandlerRegistrar
    {
        internal static void AddAssemblyResolve(AppDomain domain, ResolveEventHandler handler) { domain.AssemblyResolve += handler; }
    }
    internal sealed class ExecutingAssemblyProvider
    {
        internal static Assembly Get() { return Assembly.GetExecutingAssembly(); }
    }
    internal sealed class AssemblyFromNameLoader
    {
        internal static Assembly LoadFrom(string name) { return Assembly.LoadFrom(name); }
    }
    internal sealed class AssemblyFromBytesLoader
    {
        internal static Assembly Load(byte[] data) { return Assembly.Load(data); }
    }
    internal sealed class StringEqualityChecker
    {
        internal static bool AreEqual(string a, string b) { return a.Equals(b); }
    }
    internal sealed class StringEqualityComparer
    {
        internal static bool AreEqual(string a, string b) { return string.Equals(a, b); }
    }
    internal sealed class ResolveEventArgsNameProvider
    {
        internal static string GetName(ResolveEventArgs args) { return args.Name; }
    }
    internal sealed class ManifestResourceOpener
    {
        internal static Stream Open(Assembly assembly, string name) { return assembly.GetManifestResourceStream(name); }
    }
    internal sealed class AssemblyFullNameProvider
    {
        internal static string Get(Assembly assembly) { return assembly.FullName; }
    }
    internal sealed class StringIndexOf
    {
        internal static int Find(string text, char value) { return text.IndexOf(value); }
    }
    internal sealed class StringSubstring
    {
        internal static string Get(string text, int start, int length) { return text.Substring(start, length); }
    }
    internal sealed class SuffixAppender
    {
        internal static string Append(string name, char suffix) { return string.Concat(name, suffix.ToString()); }
    }
    internal sealed class ReferencedAssemblyNames
    {
        internal static string[] Get(Assembly assembly) { return assembly.GetReferencedAssemblies().Select(name => name.Name).ToArray(); }
    }
    internal sealed class ArrayLengthProvider
    {
        internal static int Get(Array array) { return array.Length; }
    }
}
