// TEMPORARY PROBE - not part of the build result
namespace App {
public class AvlTree<T> {}
public class BuildStatus {}
public class CatalogueStore {}
public class ChartCacheViewport {}
public class ChartHost {}
public class ChartHoverEventArgs {}
public class ChartItemsEventArgs {}
public class CvcPoints {}
public class FeedStore {}
public interface IFeedReader {}
public interface IFeedWriter {}
public interface IOverlay {}
public interface IRegionProvider {}
public interface ISeries {}
public class ManufacturerData {}
public class Named {}
public class PermitHandle {}
public class PermitStore {}
public class ReconciliationSet {}
public class ReflectedMember {}
public class ScanProgressReporter {}
public class SimpleChartCache { public virtual ChartCacheViewport SelectPorts(RenderOptions o, Zalvedor.Core.Geo.CylRect b) => null; }
public class SpatialIndex<T> {}
public class UcsServiceClient {}
public class RenderOptions {}
}