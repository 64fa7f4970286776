/*
 * Keeps a catalog of cell descriptors indexed three ways (by identity, by case-insensitive name
 * and by bounding box in a Morton index) and loads cell contents on demand through a
 * LazyCache-backed memory cache. Subclasses fill the catalog with AddCell, AddCells, RemoveCell
 * and ClearCells, set IsReady and implement LoadCell. OpenCell and OpenCellAsync key the cache on
 * the identity string and call the loader only on a miss. The loader wraps unexpected errors in
 * CellLoadException and records a diagnostic activity when a listener enables it. Async loads are
 * throttled by a shared semaphore.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using LazyCache;
using Microsoft.Extensions.Caching.Memory;
using Microsoft.Extensions.Options;
using Zalvedor.Core.Geo;
using System.Diagnostics;
using System.IO;
using Support;

namespace Zalvedor.Core.Enc
{
    public abstract class EncSourceBase : IEncSource
    {
        /// <summary>
        /// Caps concurrent async loads at twice the processor count, for example 16 on an 8-core
        /// machine; extra callers queue in WaitAsync and can be cancelled while they wait.
        /// </summary>
        private readonly SemaphoreSlim loadCellSemaphore = new SemaphoreSlim(Environment.ProcessorCount * 2);
        /// <summary>
        /// Names match without regard to case, so "AB1" and "ab1" share one entry; a later cell
        /// with the same name overwrites the earlier entry here, while cellMap.Add throws on a
        /// duplicate identity.
        /// </summary>
        private readonly Dictionary<string, CellInfoBase> namedCells = new Dictionary<string, CellInfoBase>(StringComparer.OrdinalIgnoreCase);
        private readonly Dictionary<CellIdentity, CellInfoBase> cellMap = new Dictionary<CellIdentity, CellInfoBase>();
        private readonly MortonIndex3D<CellInfoBase> spatialIndex = new MortonIndex3D<CellInfoBase>(cr => cr.BoundingBox, 20);

        private EncSourceBase(IAppCache appCache)
        {
            // The public constructor builds the cache and passes it here, so every instance owns
            // its own cache.
            this.appCache = appCache;
        }

        public EncSourceBase(long cacheSizeLimit) : this(CreateDefaultCacheProvider(cacheSizeLimit))
        {
        }

        public event EventHandler<CylRect> OnSourceUpdated;

        public bool IsReady { get; protected set; }
        public abstract System.Threading.Tasks.Task WhenReady { get; }

        private readonly IAppCache appCache;

        private static long DefaultTTL = 1L;
        private static readonly DiagnosticSource diagnosticSource = new DiagnosticListener(StringTable.GetString(5898));

        /// <summary>
        /// LazyCache wraps the MemoryCache so that concurrent GetOrAdd calls for one key run the
        /// factory once and share its result.
        /// </summary>
        private static IAppCache CreateDefaultCacheProvider(long cacheSizeLimit)
        {
            IMemoryCache cache = new MemoryCache(new MemoryCacheOptions() { SizeLimit = cacheSizeLimit });
            IAppCache appCache = new CachingService(new LazyCache.Providers.MemoryCacheProvider(cache));

            return appCache;
        }

        protected void Log(string s) => Trace.WriteLine(s);

        protected abstract ICell LoadCell(CellInfoBase cellHandle, CancellationToken ct);

        /// <summary>
        /// Release sits in finally, so a load that throws or is cancelled still gives back its
        /// slot; the load itself runs synchronously once a slot is held.
        /// </summary>
        protected virtual async Task<ICell> LoadCellAsync(CellInfoBase cellHandle, CancellationToken ct)
        {
            await loadCellSemaphore.WaitAsync(ct).ConfigureAwait(false);
            try
            {
                return LoadCellInner(cellHandle, ct);
            }
            finally
            {
                loadCellSemaphore.Release();
            }
        }

        /// <summary>
        /// Cancellation and CellLoadException pass through unchanged, and any other error is
        /// wrapped with the cell handle, so callers see one failure type. The activity, if one was
        /// started, is stopped on both success and failure.
        /// </summary>
        private ICell LoadCellInner(CellInfoBase cellHandle, CancellationToken ct)
        {
            Activity activity = null;

            ct.ThrowIfCancellationRequested();

            if (diagnosticSource.IsEnabled(StringTable.GetString(5817)))
            {
                activity = new Activity(StringTable.GetString(5817));
                activity.AddTag(StringTable.GetString(5840), cellHandle.Identity.Name);
                diagnosticSource.StartActivity(activity, null);
            }

            try
            {
                return LoadCell(cellHandle, ct);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (CellLoadException)
            {
                 throw;
            }
            catch (Exception e)
            {
                throw new CellLoadException(cellHandle, e);
            }
            finally
            {
                if (activity != null)
                    diagnosticSource.StopActivity(activity, null);
            }
        }

        /// <summary>
        /// Applies the same exception wrapping and diagnostics around the throttled LoadCellAsync;
        /// it serves as the cache factory for OpenCellAsync.
        /// </summary>
        async Task<ICell> LoadCellAsyncBounded(CellInfoBase cellHandle, CancellationToken ct)
        {
            ct.ThrowIfCancellationRequested();

            Activity activity = null;

            if (diagnosticSource.IsEnabled(StringTable.GetString(5817)))
            {
                string activityName = StringTable.GetString(5817);
                activity = new Activity(activityName);
                activity.AddTag(StringTable.GetString(5840), cellHandle.Identity.Name);
                diagnosticSource.StartActivity(activity, null);
            }

            try
            {
                return await LoadCellAsync(cellHandle, ct).ConfigureAwait(false);
            }
            catch (OperationCanceledException)
            {
                throw;
            }
            catch (CellLoadException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new CellLoadException(cellHandle, e);
            }
            finally
            {
                if (activity != null)
                    diagnosticSource.StopActivity(activity, null);
            }
        }

        public ICell OpenCell(CellInfoBase ch)
        {
            if (ch.Source != this)
                throw new InvalidOperationException("the provided CellInfoBase was not created by this source");

            // Repeated opens of the same identity return the cached ICell until its entry expires;
            // this load cannot be cancelled.
            return appCache.GetOrAdd(ch.Identity.ToString(), () => LoadCellInner(ch, CancellationToken.None), DefaultTTL);
        }

        public async Task<ICell> OpenCellAsync(CellInfoBase ch, CancellationToken ct = default(CancellationToken))
        {
            if (ch.Source != this)
                throw new InvalidOperationException("the provided CellInfoBase was not created by this source");

            // Callers that arrive while a load for the same key is running await that same load,
            // so only the first caller's token reaches it.
            return await appCache.GetOrAddAsync(ch.Identity.ToString(), () => LoadCellAsyncBounded(ch, ct), DefaultTTL).ConfigureAwait(false);
        }

        private Dictionary<string, CellInfoBase> NamedCells => namedCells;

        private Dictionary<CellIdentity, CellInfoBase> CellMap => cellMap;
        private MortonIndex3D<CellInfoBase> SpatialIndex => spatialIndex;

        public IEnumerable<CellInfoBase> Cells
        {
            get
            {
                // Until the subclass sets IsReady, this returns an empty sequence instead of a
                // partly built catalog.
                if (!IsReady)
                    return Enumerable.Empty<CellInfoBase>();
                return CellMap.Values;
            }
        }

        /// <summary>
        /// Throws KeyNotFoundException for an unknown name.
        /// </summary>
        public CellInfoBase GetCellInfo(string cellName) => NamedCells[cellName];

        public DateTimeOffset? LastUpdated { get; protected set; }

        public IEnumerable<CellInfoBase> SearchCells(CylRect boundingBox)
        {
            if (!IsReady)
                return Enumerable.Empty<CellInfoBase>();
            return SpatialIndex.Search(ref boundingBox);
        }

        protected void AddCells(IEnumerable<CellInfoBase> handles)
        {
            // The input is materialized once because it is enumerated twice; if Add throws on a
            // duplicate, the earlier items stay in the maps but none reach the spatial index.
            var hl = (handles as IList<CellInfoBase>) ?? handles.ToList();

            foreach (var i in hl)
            {
                CellMap.Add(i.Identity, i);
                NamedCells[i.Identity.Name] = i;
            }
            SpatialIndex.BatchAdd(hl);
        }

        protected void AddCell(CellInfoBase handle)
        {
            CellMap.Add(handle.Identity, handle);
            SpatialIndex.Add(handle);
            NamedCells[handle.Identity.Name] = handle;
        }

        protected void RemoveCell(CellInfoBase ch)
        {
            // Dictionary.Remove returns false for a missing key rather than throwing.
            CellMap.Remove(ch.Identity);
            SpatialIndex.Remove(ch);
            bool ignore = NamedCells.Remove(ch.Identity.Name);
        }

        /// <summary>
        /// Throws KeyNotFoundException if the identity is not in the catalog.
        /// </summary>
        protected void RemoveCell(CellIdentity identity) => RemoveCell(CellMap[identity]);

        /// <summary>
        /// The cell cache is not cleared, so cells opened earlier can still be returned by OpenCell
        /// until they expire.
        /// </summary>
        protected void ClearCells()
        {
            CellMap.Clear();
            NamedCells.Clear();
            SpatialIndex.Clear();
        }

        protected void NotifyUpdate(CylRect updatedRegion)
        {
            // Having no subscribers is allowed; handlers run synchronously on the caller's thread.
            OnSourceUpdated?.Invoke(this, updatedRegion);
        }

        public abstract IAuxiliaryFileAccessor GetAuxiliaryFiles(CellInfoBase cellHandle);

        public abstract Stream GetAuxiliaryFile(string auxNamespace, string auxName);
    }
}
