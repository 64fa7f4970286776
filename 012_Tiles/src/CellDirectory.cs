/*
 * Reads a tile area's entries through a catalogue reader, wraps each entry as a cell item, and
 * builds a cylinder index over those items to answer cell queries, either unfiltered or limited to
 * a cylindrical rectangle. Both the item array and the index are built lazily, and the index is
 * built from the item array. The area header's width and height are exposed as AreaCode and
 * CellId, and CompositeId packs the two into one number.
 */
namespace Tiles {
    using System;
    using System.Collections.Generic;
    using System.Linq;
    
    
    public sealed class CellDirectory {
        
        private readonly CatalogueReader reader;
        
        private readonly TileHeader area;
        
        private System.Lazy<CylinderIndex> cellSet;
        
        private System.Lazy<CellItem[]> cellItems;
        
        internal CellDirectory(CatalogueReader reader, TileHeader area) {
            this.reader = reader;
            this.area = area;
            // Neither factory runs until it is first used; CreateCellSet reads CellItems, so the
            // first query loads the entries before the index is built. With this Lazy constructor,
            // each value is built once even when threads race.
            this.cellItems = new System.Lazy<CellItem[]>(this.LoadCellItems);
            this.cellSet = new System.Lazy<CylinderIndex>(this.CreateCellSet);
        }
        
        internal Tiles.TileHeader Area {
            get {
                return this.area;
            }
        }
        
        public System.Collections.Generic.IEnumerable<Tiles.MapLayer> GetCells() {
            return this.CellSet.Query();
        }
        
        public System.Collections.Generic.IEnumerable<Tiles.MapLayer> GetCells(Zalvedor.Core.Geo.CylRect bounds) {
            return this.CellSet.Query(bounds);
        }
        
        internal Tiles.CylinderIndex CellSet {
            get {
                return this.cellSet.Value;
            }
        }
        
        internal Tiles.CellItem[] CellItems {
            get {
                return this.cellItems.Value;
            }
        }
        
        public uint CompositeId {
            get {
                // Shift binds tighter than OR, so this is (Width << n) | Height, where n comes
                // from the resource buffer; C# uses only the low five bits of a shift count for
                // uint.
                return ((uint)(this.Area.Width)) << ResourceBuffer.ReadInt32(476) | this.Area.Height;
            }
        }
        
        public ushort AreaCode {
            get {
                return this.Area.Width;
            }
        }
        
        public ushort CellId {
            get {
                return this.Area.Height;
            }
        }
        
        private Tiles.CylinderIndex CreateCellSet() {
            return new Tiles.CylinderIndex(this.reader, this.CellItems);
        }
        
        private Tiles.CellItem[] LoadCellItems() {
            // Opens a cursor at the header's Flags, reads Length entries and wraps each one in a
            // CellItem; ToArray copies the results into an array, which the Lazy keeps for reuse.
            return System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select((System.Collections.Generic.IEnumerable<Tiles.TileEntry>)this.reader.OpenCursor(this.area.Flags).ReadEntries((int)this.area.Length), new System.Func<Tiles.TileEntry, Tiles.CellItem>(this.CreateCellItem)));
        }
        
        private Tiles.CellItem CreateCellItem(Tiles.TileEntry entry) {
            return new Tiles.CellItem(this.reader, entry);
        }
    }
}
