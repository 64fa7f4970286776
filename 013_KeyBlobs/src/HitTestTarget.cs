using Zalvedor.Core.Geo;

namespace Zalvedor.Draw {
    /// <summary>
    /// Subclasses supply the hit result, and only they can change HitTestMode.
    /// </summary>
    public abstract class HitTestTarget {
        private HitTestKind hitTestMode;

        public HitTestTarget() {
            // The base constructor runs first, so a subclass constructor that sets HitTestMode
            // replaces this embedded default.
            this.HitTestMode = (HitTestKind)EmbeddedData.ReadInt32(676);
        }

        /// <summary>
        /// Calculates and returns whether or not this primitive has been intersected by the specified <see cref="CylRect"/>
        /// </summary>
        /// <param name="hitPoint">The point that will be used to determine if this primitive has been intersected.</param>
        /// <param name="rect">The <see cref="CylRect"/> to test against</param>
        /// <returns>The result of the hit test.</returns>
        public abstract EntryResult TestHit(HitPoint hitPoint, CylRect rect);

        /// <summary>
        /// Gets and sets how hittesting should be done.
        /// </summary>
        public virtual HitTestKind HitTestMode {
            get{return hitTestMode;} protected internal set{hitTestMode=value;}
        }
    }
}
