/*
 * Collects hit-test targets together with a projection and background color, and exposes them for
 * enumeration. Add appends targets to a private list, and both enumerators return that list's own
 * enumerator, so iteration yields targets in insertion order.
 */
using System.Collections.Generic;
using Zalvedor.Core.Geo;

namespace Zalvedor.Draw {
    public sealed class ElementCollection : System.Collections.Generic.IEnumerable<HitTestTarget> {
        private Transform projection;
        private MarkerCategory backgroundColor;

        /// <summary>
        /// Delegates to the two-argument constructor, taking the projection from an integer read
        /// from embedded data and cast to Transform.
        /// </summary>
        public ElementCollection(MarkerCategory backgroundColor):this((Transform)EmbeddedData.ReadInt32(688), backgroundColor){}

        private List<HitTestTarget> items = new List<HitTestTarget>();

        public ElementCollection(Transform projection, MarkerCategory backgroundColor) {
            this.Projection = projection;
            this.BackgroundColor = backgroundColor;
        }

        public bool IsEmpty {
            // Compares the item count with a value read from embedded data; if the list is null,
            // it instead tests whether a second embedded value is nonzero.
            get{return this.items!=null?this.items.Count==EmbeddedData.ReadInt32(680):EmbeddedData.ReadInt32(684)!=0;}
        }

        /// <summary>
        /// The projection of the layer.
        /// </summary>
        public Transform Projection {
            get{return projection;} internal set{projection=value;}
        }

        /// <summary>
        /// The background color of the layer.
        /// </summary>
        public MarkerCategory BackgroundColor {
            get{return backgroundColor;} internal set{backgroundColor=value;}
        }

        /// <summary>
        /// Null and duplicate targets are stored as given.
        /// </summary>
        public void Add(HitTestTarget target) {
            this.items.Add(target);
        }

        public IEnumerator<HitTestTarget> GetEnumerator() {
            return this.items.GetEnumerator();
        }

        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator() {
            return this.items.GetEnumerator();
        }
    }
}
