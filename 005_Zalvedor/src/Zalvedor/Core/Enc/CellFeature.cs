using Zalvedor.Core.Enc.Structures;

namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// A feature record together with the cell it belongs to, so that its object class,
    /// attributes and geometry resolve through the cell's catalogue and store.
    /// </summary>
    public sealed class CellFeature
    {
        private readonly FeatureRecord record;

        public CellFeature(Cell cell, in FeatureRecord record)
        {
            Cell = cell;
            this.record = record;
        }

        public Cell Cell { get; }

        public FeatureRecord Record => record;

        public Name Name => record.Name;

        public LongName LongName => record.LongName;

        public Primitive Primitive => record.Primitive;

        public ObjectClass ObjectClass => new ObjectClass(Cell.ProductSpecification, record.ObjectCode);

        public Attributes Attributes => new Attributes(Cell.ProductSpecification, record.Attributes);

        public override string ToString() => $"{ObjectClass.Acronym} {record.Name}";
    }
}
