/*
 * Keeps bounded items in a spatial index keyed by each item's bounding box, so they can be looked
 * up by region. Add drops items whose box EmptyRectFilter flags, while AddRange passes items
 * straight to the index without that check.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Zalvedor.Core.Geo;

namespace Geometry {
    public sealed class BoundedCollection<
        T
    > where T : IBounded, System.IEquatable<T> {
        SpatialIndex<
            T
        > spatialIndex = new SpatialIndex<T>(
            GetBounds,
            GeoResourceReader.ReadInt32(492));

        public BoundedCollection(CylRect bounds) { }

        /// <summary>
        /// Key selector the index calls to read each item's rectangle.
        /// </summary>
        static CylRect GetBounds(T item) {
            return item.BoundingBox;
        }

        public void AddRange(
            IEnumerable<T> items
        ) {
            spatialIndex.AddRange(items);
        }

        public void Add(T item) {
            // Copied into a local because ShouldSkip takes the rectangle by ref.
            CylRect d = item.BoundingBox;

            if (EmptyRectFilter.ShouldSkip(ref d)) {
                return;
            }

            spatialIndex.Add(item);
        }
        
        public void Remove(T item) {
            spatialIndex.Remove(item);
        }

        public IEnumerable<T> QueryRegion([In] ref CylRect region) {
            return spatialIndex.Query(ref region);
        }
    }
}
