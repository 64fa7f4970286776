// The chart layer names the types of the drawing model (Zalvedor.Draw) and of the tile reader (Tiles)
// under its own names; each points at the real type.
global using Zalvedor.Cvc;
global using Colour = Zalvedor.Draw.MarkerCategory;
global using FeatureProvider = Zalvedor.Draw.MapLayer;
global using FeatureSet = Zalvedor.Draw.EntryResult;
global using Feature = Zalvedor.Draw.MarkerBase;
global using FetchContext = Zalvedor.Draw.Projection;
global using Viewport = Tiles.InclusionRules;
global using ServiceAddress = Tiles.Document;
global using TileSource = Tiles.FeatureTileLayer;
global using Item = Tiles.AreaShape;
global using Shape = Tiles.OutlineSegment;
