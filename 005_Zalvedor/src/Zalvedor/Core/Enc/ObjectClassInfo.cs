/*
 * Keeps a feature class's name, acronym, numeric code and allowed primitives, set once by a
 * constructor through private setters.
 */
namespace Zalvedor.Core.Enc
{
    public class ObjectClassInfo : ProductSpecifications.IS57FeatureInfo
    {
        private string _name;
        private string _acc;
        private ushort _code;
        private PrimitiveSet _primitives;
        /// <summary>
        /// The primitives string is turned into a PrimitiveSet by its constructor, then handed to
        /// the other constructor, so both paths assign the same way.
        /// </summary>
        public ObjectClassInfo(string name, string acronym, ushort code, string primitives) 
            : this(name, acronym, code, new PrimitiveSet(primitives))
        {}

        public ObjectClassInfo(string name, string acronym, ushort code, PrimitiveSet primitives)
        {
            Name = name;
            Acronym = acronym;
            Code = code;
            AllowedPrimitives = primitives;
        }

        /// <summary>
        /// Private setters leave each value fixed after construction for code outside this class.
        /// </summary>
        public string Name { get => _name; private set { _name = value; } }
        public string Acronym { get => _acc; private set { _acc = value; } }
        public ushort Code { get => _code; private set { this._code = value; } }
        public PrimitiveSet AllowedPrimitives { get => _primitives; private set { _primitives = value; } }
    }

}
