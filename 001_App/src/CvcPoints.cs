using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.Geo;

namespace App
{
    /// <summary>
    /// A named chart coverage: name (the cell code), title, and the outline the overlay draws.
    /// </summary>
    public class CvcPoints
    {
        public CvcPoints(string name, string title)
            : this(name, title, new CoverageShape())
        {
        }

        public CvcPoints(string name, string title, CoverageShape shape)
        {
            Name = name;
            Title = title;
            Shape = shape;
        }

        public string Name { get; private set; }

        public string Title { get; private set; }

        public CoverageShape Shape { get; set; }
    }

    /// <summary>The rings of a coverage outline.</summary>
    public sealed class CoverageShape
    {
        public CoverageShape()
            : this(new List<CoverageRing>())
        {
        }

        public CoverageShape(IEnumerable<CoverageRing> rings)
        {
            Points = rings.ToList();
        }

        public List<CoverageRing> Points { get; private set; }

        public CylRect BoundingBox
        {
            get
            {
                CylRect result = CylRect.Empty;
                foreach (CoverageRing ring in Points)
                {
                    foreach (SPoint point in ring.Points)
                    {
                        result = result.Expand(point);
                    }
                }
                return result;
            }
        }
    }

    /// <summary>One ring of a coverage outline.</summary>
    public sealed class CoverageRing
    {
        public CoverageRing(IEnumerable<SPoint> points)
        {
            Points = points.ToList();
        }

        public List<SPoint> Points { get; private set; }
    }
}
