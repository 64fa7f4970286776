using Zalvedor.Core.Geo;
using System.Linq;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A S-57 catalogue entry model.
    /// </summary>
    public class CatalogueEntry
    {
        private CellIdentity identity;
        private string title;
        private CylRect boundingBox;
        private SPoint[][] boundingPolygon;
        private long compilationScale;
        private byte productSpecification;
        private IntendedUsage intendedUsage;
        private bool isWithdrawn;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="ci">The cell identity</param>
        /// <param name="title">The cell title</param>
        /// <param name="boundingBox">The cell bounding box</param>
        /// <param name="boundingPolygons">The cell bounding polygons</param>
        /// <param name="compilationScale">The cell compilation scale</param>
        /// <param name="productSpecification">The product specification code of the cell</param>
        /// <param name="intendedUsage">The cell intended usage</param>
        public CatalogueEntry(CellIdentity ci,
                              string title,
                              long compilationScale,
                              CylRect boundingBox,
                              SPoint[][] boundingPolygons,
                              byte productSpecification,
                              IntendedUsage intendedUsage,
                              bool isWithdrawn)
        {
            this.Identity = ci;
            this.Title = title;
            this.CompilationScale = compilationScale;
            this.BoundingBox = boundingBox;
            // The polygons are stored through the setter; passing null keeps the bounding-box
            // fallback.
            this.BoundingPolygon = boundingPolygons;
            this.ProductSpecification = productSpecification;
            this.IntendedUsage = intendedUsage;
            this.IsWithdrawn = isWithdrawn;
        }

        /// <summary>
        /// The cell identity.
        /// </summary>
        public CellIdentity Identity
        {
            get => identity;
            set => identity = value;
        }

        /// <summary>
        /// The cell title.
        /// </summary>
        public string Title
        {
            get => title;
            set => title = value;
        }

        /// <summary>
        /// The cell bounding box.
        /// </summary>
        public CylRect BoundingBox
        {
            get => boundingBox;
            set => boundingBox = value;
        }

        /// <summary>
        /// Indicates if the catalogue entry includes bounding polygons.
        /// </summary>
        public bool HasPolygons => boundingPolygon != null;

        /// <summary>
        /// The cell bounding polygons.
        /// </summary>
        public SPoint[][] BoundingPolygon
        {
            // When no polygons were given, the box vertices form a single ring, so callers always
            // get a polygon; HasPolygons tells the two cases apart.
            get => boundingPolygon == null ? new[] { BoundingBox.Vertices.Select(gp => new SPoint(gp)).ToArray() }
                                           : boundingPolygon;
            set => boundingPolygon = value;
        }

        /// <summary>
        /// The cell compilation scale.
        /// </summary>
        public long CompilationScale
        {
            get => compilationScale;
            set => compilationScale = value;
        }

        /// <summary>
        /// The cell product specification code.
        /// </summary>
        public byte ProductSpecification
        {
            get => productSpecification;
            set => productSpecification = value;
        }

        /// <summary>
        /// The cell intended usage.
        /// </summary>
        public IntendedUsage IntendedUsage
        {
            get => intendedUsage;
            set => intendedUsage = value;
        }

        /// <summary>
        /// Indicates if the cell has been withdrawn from the catalogue.
        /// </summary>
        public bool IsWithdrawn
        {
            get => isWithdrawn;
            set => isWithdrawn = value;
        }
    }
}
