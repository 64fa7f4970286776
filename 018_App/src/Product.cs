/*
 * Builds a product from an XML element, turning each attribute with a shared prefix into a price
 * tier and answering quantity lookups over those tiers. Create instead yields a product with no
 * tiers that is not for sale.
 */
using System;
using System.Linq;
using System.Xml.Linq;

namespace App {

    public sealed class Product {

        public readonly string Code;

        public readonly string Title;

        private bool _purchasable;

        public bool ForSale { get { return _purchasable; } set { _purchasable = value; } }

        public readonly PriceTier[] Variants;

        /// <summary>
        /// True when any tier's Quantity equals the given quantity; false for an empty tier array.
        /// </summary>
        public bool HasVariant(Int32 quantity) => Variants.Select(_ => _.Quantity).Contains(quantity);

        /// <summary>
        /// Returns the first tier with a matching Quantity, or null when none matches.
        /// </summary>
        public PriceTier? FindVariant(int quantity) {
            PriceTier[] variants = Variants;
            for (int i = 0; i < variants.Length; i++) {
                PriceTier variant = variants[i];
                if (variant.Quantity == quantity) {
                    return variant;
                }
            }
            return null;
        }

        /// <summary>
        /// A product with no tiers is unavailable whatever its sale flag says.
        /// </summary>
        public bool IsAvailable {
            get {
                return Variants.Any() ? ForSale : false;
            }
        }

        internal Product(XElement node) {
            _purchasable = true;
            // A missing code attribute leaves Code null, while a missing title becomes an empty
            // string.
            Code = (string)node.Attribute(StringTable.Get(10408));
            XAttribute title = node.Attribute(StringTable.Get(10417));
            Title = title == null ? string.Empty : title.Value;
            // Default group, replaced only when the element carries its own group attribute.
            string group = StringTable.Get(10428);
            XAttribute groupAttribute = node.Attribute(StringTable.Get(10435));
            if (groupAttribute != null) {
                group = groupAttribute.Value;
            }
            // Each attribute whose local name starts with the shared prefix becomes one tier, and
            // all tiers share the item's group. A malformed attribute value makes the decimal cast
            // throw, and the constructor fails with it.
            Variants = node.Attributes().Where(_ => _.Name.LocalName.StartsWith(StringTable.Get(10395))).Select(_ => new PriceTier(
                group,
                (decimal)_,
                ParseId(_.Name.LocalName)
            )).ToArray();
            // A missing sale attribute means not for sale; a value that is not a boolean makes the
            // cast throw.
            ForSale = ((bool?)node.Attribute(StringTable.Get(10452))).GetValueOrDefault(false);
        }

        private Product(string code, string title, bool forSale) {
            _purchasable = true;
            Code = code;
            Title = title;
            Variants = new PriceTier[] { };
            ForSale = forSale;
        }

        internal static Product Create(string code, string title) => new Product(code, title, false);

        /// <summary>
        /// Removes every occurrence of the prefix and parses the rest as Int32, so the prefix
        /// followed by "12" gives 12; a non-numeric or empty rest throws.
        /// </summary>
        internal static int ParseId(string code) => System.Convert.ToInt32(code.Replace(StringTable.Get(10395), string.Empty));

    }
}
