// One log entry type stands under two names in the program's files.
global using StatusReport = App.DocumentItem;
// The grid rows are cell items.
global using DataRecord = App.AppItem;
// A track point of the own ship is 003's location fix (Time, Position).
global using TrackPoint = AutoUpdater.LocationFix;
// The chart layer and drawing model (012, 013, 014) under the names the chart view uses.
global using Zalvedor.Cvc;
global using CvcChartLayer = Zalvedor.Draw.Cvc.TileFeatureLayer;
global using CvcDisplaySettings = Tiles.InclusionRules;
global using CvcPalette = Zalvedor.Draw.Cvc.MapStyle;
global using Colour = Zalvedor.Draw.MarkerCategory;
global using LayerStack = Zalvedor.Draw.ElementCollection;
global using LayerBlendMode = Zalvedor.Draw.Transform;
global using Named = Zalvedor.Draw.IIdentifiable;
global using CacheSymbol = Zalvedor.Draw.MarkerBase;
global using ChartCacheViewport = Zalvedor.Draw.EntryResult;
// A catalogue overlay is indexed by its bounding box (006).
global using IOverlay = Geometry.IBounded;
// The back end (018) under the names the catalogue service uses: the catalogue cache, the permit
// folder of one catalogue, a catalogue read from the cache, and the chart-service client.
global using CatalogueStore = App.FileCache;
global using PermitHandle = App.FileCache2;
global using PageSource = App.CellFactory;
global using UcsServiceClient = Zalvedor.Nautical.Ucsx.UcsServiceClient;
global using CataloguePanel = App.AsyncRefreshViewModel;
global using ExchangeSetPanel = App.ImportViewModel;
// The exchange-set build of the catalogue panel: its state is the chart build session.
global using BuildStatus = App.ChartBuildSession;
// A cell's edition and update numbers (003).
global using EditionNumber = AutoUpdater.EditionNumber;
