using System;
using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Geometry
{
    /// <summary>
    /// Items kept in latitude bands: each item sits in every band its bounding box reaches, and a
    /// query looks only at the bands the region reaches, then tests the boxes.
    /// </summary>
    public sealed class SpatialIndex<T> where T : IEquatable<T>
    {
        private readonly Func<T, CylRect> _getBounds;
        private readonly List<T>[] _bands;

        public SpatialIndex(Func<T, CylRect> getBounds, int bandCount)
        {
            if (bandCount < 1) throw new ArgumentOutOfRangeException(nameof(bandCount));
            _getBounds = getBounds;
            _bands = new List<T>[bandCount];
            for (int i = 0; i < bandCount; i++)
            {
                _bands[i] = new List<T>();
            }
        }

        /// <summary>
        /// An index over items that carry their own bounds (<see cref="IBounded"/>).
        /// </summary>
        public SpatialIndex(SpatialIndexOptions options)
            : this(item => ((IBounded)item).BoundingBox, options.BandCount)
        {
        }

        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public void Add(T item)
        {
            var box = _getBounds(item);
            if (box.IsEmpty) return;
            for (int i = Band(box.South); i <= Band(box.North); i++)
            {
                _bands[i].Add(item);
            }
        }

        public void Remove(T item)
        {
            foreach (var band in _bands)
            {
                band.Remove(item);
            }
        }

        public IEnumerable<T> Query(ref CylRect region)
        {
            var found = new List<T>();
            if (region.IsEmpty) return found;
            var seen = new HashSet<T>();
            for (int i = Band(region.South); i <= Band(region.North); i++)
            {
                foreach (var item in _bands[i])
                {
                    var box = _getBounds(item);
                    if (CylRect.Intersects(ref box, ref region) && seen.Add(item))
                    {
                        found.Add(item);
                    }
                }
            }
            return found;
        }

        private int Band(int lat)
        {
            long offset = (long)lat + WgsPrimitives.MaxLat;
            int band = (int)(offset * _bands.Length / (2L * WgsPrimitives.MaxLat));
            return Math.Max(0, Math.Min(_bands.Length - 1, band));
        }
    }

    /// <summary>
    /// How a <see cref="SpatialIndex{T}"/> is laid out: the number of latitude bands.
    /// </summary>
    public sealed class SpatialIndexOptions
    {
        /// <summary>The band count of the index, as <see cref="BoundedCollection{T}"/> builds it.</summary>
        public int BandCount { get; set; } = GeoResourceReader.ReadInt32(492);
    }
}
