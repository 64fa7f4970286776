/*
 * Builds a product catalog from XML and answers questions about it by product code: whether the
 * code exists, whether the product has a given tier quantity, the price of that tier, and the
 * product's title. Every query uses only the first product found for a code.
 */
using System;
using System.Xml.Linq;
using System.Linq;

namespace App
{
    public struct PriceTier
    {
        public readonly decimal Price;
        public readonly int Quantity;
        public readonly string Label;

        public PriceTier(string label, decimal price, int quantity)
        {
            Price = price;
            Quantity = quantity;
            Label = label;
        }
    }

    public sealed class ProductCatalog
    {
        private readonly System.Linq.ILookup<string, Product> products;

        public ProductCatalog()
        {
            // With no XML, the lookup is empty, so the guarded queries report that nothing is
            // there.
            products = new System.Collections.Generic.List<Product>().ToLookup(product => product.Code);
        }
        public ProductCatalog(XElement root)
        {
            var elements = root.Descendants("Polygon");

            // Products that share a Code are grouped under one key, kept in document order.
            products = elements.Select(element => new Product(element))
                                                                        .ToLookup(product => product.Code);
        }


        internal Product GetProduct(string code)
        {
            // This query is unguarded. An ILookup returns an empty sequence for an unknown key, so
            // First throws InvalidOperationException.
            return products[code].First();
        }

        public bool ContainsKey(string code)
        {
            return products.Contains(code);
        }

        public bool HasTier(string code, int quantity)
        {
            if (!ContainsKey(code))
            {
                return false;
            }

            var variants = products[code].First().Variants;

            // Matching is exact: a quantity of 25 matches neither a tier of 20 nor a tier of 30.
            for (int index = 0; index < variants.Length; index++)
            {
                if (variants[index].Quantity == quantity)
                {
                    return true;
                }
            }

            return false;
        }

        public decimal? FindTierPrice(string code, int quantity)
        {
            if (products.Contains(code))
            {
                var variants = products[code].First().Variants;

                for (int index = 0; index < variants.Length; index++)
                {
                    if (variants[index].Quantity == quantity)
                    {
                        return variants[index].Price;
                    }
                }
            }

            // Null covers both an unknown code and a missing tier quantity.
            return null;
        }

        public bool HasProducts
        {
            get { return products.Any(); }
        }

        public string GetProductName(string code)
        {
            if (!products.Contains(code))
            {
                return string.Empty;
            }

            return products[code].First().Title;
        }
    }

    public struct SkuQuantity
    {
        public readonly string Sku;
        public readonly int Quantity;

        public SkuQuantity(string sku, int quantity)
        {
            Sku = sku;
            Quantity = quantity;
        }
    }
}
