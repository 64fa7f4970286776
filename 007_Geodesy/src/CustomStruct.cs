using Zalvedor.Core.Geo.GeoPix;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Geodesy
{
    /// <summary>
    /// Represents a set of loops.
    /// </summary>
    /// <example>
    /// Looping over the polygon’s rings is done like this:
    /// <code source="SampleProject/SampleCodeTry.cs" region="Polygon2" language="cs" />
    /// </example>
    [Obsolete( "Don't use this in new code" )]
    public struct CustomStruct
    {
        internal List<PixelPoint> points;
        /// <summary>
        /// Each entry is a ring length, not a start index, in ring order.
        /// </summary>
        internal List<Int32> ringStarts;

        /// <summary>
        /// Both lists are stored as given; Rings expects the lengths to walk through points in
        /// order.
        /// </summary>
        internal CustomStruct( List<PixelPoint> points, List<Int32> partIndices )
        {
            this.points = points;
            ringStarts = partIndices;
        }

        /// <summary>
        /// This is a top-level method that appends a path to this polygon.
        /// </summary>
        /// <param name="path"></param>
        internal void Add( PixelRect path )
        {
            var verticies = path.ToPoints();
            AppendPath( verticies );
        }

        internal void Add( List<PixelPoint> path )
        {
            AppendPath( path );
        }

        internal void Add( List<PixelPointF> path )
        {
            var theseVertices = new List<PixelPoint>( path.Count );
            foreach ( var point in path )
            {
                // Casts truncate toward zero: (2.7, -1.5) becomes (2, -1), so nearby fractional
                // points can collapse into one pixel.
                var testPoint = new PixelPoint( (Int32)point._x, (Int32)point._y );
                // Only consecutive repeats are skipped; a closing point equal to the first is
                // kept.
                if ( theseVertices.Any() )
                {
                    var lastVertex = theseVertices.Last();
                    if ( lastVertex == testPoint )
                    {
                        continue;
                    }
                }
                theseVertices.Add( testPoint );
            }

            AppendPath( theseVertices );
        }

        /// <summary>
        /// This is an internal method that handles <see cref="PixelPoint"/>
        /// paths, and also gets called by other overrides to convert parts
        /// of <see cref="PixelPointF"/> paths into <see cref="PixelPoint"/>
        /// paths.
        /// </summary>
        /// <param name="path"></param>
        private void AppendPath( List<PixelPoint> path )
        {
            // Paths with fewer than 3 points are dropped without adding a ring.
            if ( path.Count >= 3 )
            {
                if ( points == null )
                {
                    // The first accepted path's list becomes the storage itself, so later rings
                    // are appended into that caller-supplied list.
                    this.points = path;
                    this.ringStarts = new List<Int32> { path.Count };
                }
                else
                {
                    this.points.AddRange( path );
                    this.ringStarts.Add( path.Count );
                }
            }
        }

        /// <summary>
        /// The list of the geometrical points of all rings, one ring after another.
        /// </summary>
        public IList<PixelPoint> Points { get { return points; } }

        /// <summary>
        /// This is the list of the ring lengths, in the order in which the rings
        /// appear in <see cref="Points"/>.
        /// </summary>
        [Obsolete( "Use Rings instead; this property will be made internal soon" )]
        public IList<Int32> RingStarts { get { return ringStarts; } }

        /// <summary>
        /// List of rings. Each one is itself a list of vertices, and is just a 
        /// projection of a part of <see cref="Points"/>.
        /// </summary>
        public IEnumerable<IList<PixelPoint>> Rings
        {
            get
            {
                // A default struct has null lists and yields no rings.
                if ( points != null )
                {
                    // Offsets accumulate from the lengths: lengths 4 and 5 give segments starting
                    // at 0 and 4, covering 9 points.
                    Int32 previousIndex = 0;
                    foreach ( var length in ringStarts )
                    {
                        var range = new ListSegment<PixelPoint>( points, previousIndex, length );
                        yield return range;
                        previousIndex += length;
                    }

                }
            }
        }

        /// <summary>
        /// This tests if this object holds no points.
        /// </summary>
        public Boolean IsSingleton
        {
            get
            {
                if ( points != null )
                {
                    // This is true only for an existing, empty list; a default struct gives false.
                    return points.Count == 0;
                }
                return false;
            }
        }

        /// <exclude />
        public override String ToString()
        {
            var rings = Rings.ToList();
            var sb = new StringBuilder();
            sb.Append( String.Format( "Rings: {0}\n", rings.Count ) );
            Int32 ringNumber = 0;
            foreach ( var ring in rings )
            {
                sb.Append( String.Format( "Ring {0}\n", ringNumber++ ) );
                foreach ( var point in ring )
                {
                    // Points are appended with no separator between them.
                    sb.Append( point.ToString() );
                }
            }
            return sb.ToString();
        }
    }
}
