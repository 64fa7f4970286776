/*
 * Pairs one catalogue entry with its reader, reading the cell identity string at construction and
 * deriving bounds, the numeric fields and a MapLayer from the stored entry.
 */
namespace Tiles {
    using System;
    using System.Linq;
    
    
    internal sealed class CellItem {
        
        private Tiles.CatalogueReader reader;
        
        private Tiles.TileEntry entry;
        
        private string cellIdentity;
        
        internal CellItem(Tiles.CatalogueReader reader, Tiles.TileEntry entry) {
            this.reader = reader;
            this.entry = entry;
            // The identity is read once, here, from the reader's shared Data with the entry's Size
            // as argument, so the order in which items are built decides what each one reads.
            this.CellIdentity = this.ReadCellIdentity();
        }
        
        public string CellIdentity {
            get {
                return this.cellIdentity;
            }
            private set {
                this.cellIdentity = value;
            }
        }
        
        private string ReadCellIdentity() {
            return this.reader.Data.ReadString(this.entry.Size);
        }
        
        public Tiles.MapLayer ToObservation() {
            // Index and Count are widened to long and passed with the cached identity; they are
            // the same values exposed as Lac and CellId.
            return new Tiles.MapLayer(this.reader, ((long)(this.entry.Index)), ((long)(this.entry.Count)), this.CellIdentity);
        }
        
        /// <summary>
        /// Converted from the entry's Key again on each access; nothing is cached.
        /// </summary>
        public Zalvedor.Core.Geo.CylRect Bounds {
            get {
                return Tiles.CylRectConverter.ToCylRect(this.entry.Key);
            }
        }
        
        internal uint CellId {
            get {
                return this.entry.Count;
            }
        }
        
        internal long Lac {
            get {
                return this.entry.Index;
            }
        }
    }
}
