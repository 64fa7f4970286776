/*
 * Base for feed transformers that round item quantities to a product's price tiers, then set RRP
 * and Currency from the matching tier.
 */
using System.Collections.Generic;
using System.Linq;

namespace App
{
    public abstract class PricingRule<TCatalog> : ITransformer where TCatalog : IWeekOutline
    {
        protected TCatalog catalog;

        public abstract CatalogueFeed Transform(
                            CatalogueFeed feed);

        public PricingRule(TCatalog source)
        {
            catalog = source;
        }

        /// <summary>
        /// Returns the quantity itself when the product has a tier for it, otherwise the
        /// next larger tier quantity, or the largest one when none is larger.
        /// </summary>
        internal int FindNextThreshold(int quantity, Product product)
        {
            if (product.HasVariant(quantity))
            {
                return quantity;
            }

            // Example with tiers 10, 50 and 100 and no exact match: 30 gives 50, and 200 gives
            // 100, the largest tier.
            var tierQuantities = product.Variants.Select(tier => tier.Quantity)
                                    .OrderBy(tierQuantity => tierQuantity);
            
            if (!tierQuantities.Any())
            {
                // A product with no tiers leaves the quantity unchanged.
                return quantity;
            }

            foreach (var tierQuantity in tierQuantities)
            {
                if (tierQuantity > quantity)
                {
                    return tierQuantity;
                }
            }

            return tierQuantities.Last();
        }

        internal void ApplyPricing(List<CatalogueItem> items)
        {
            foreach (var item in items.Where(line => (int)line.Status == Constants.Get(6448)))
            {
                var product = catalog.Pricing.GetProduct(item.Name);

                // A null Period falls back to a constant default. GetProduct throws when Name is
                // not a catalog code.
                var quantity = FindNextThreshold(item.Period ?? Constants.Get(3576), product);
                item.Period = quantity;

                var tier = product.FindVariant(quantity);
                // If no tier exists, RRP becomes null and Currency becomes empty.
                item.RRP = tier == null ? (decimal?)null : tier.Value.Price;
                item.Currency = tier == null ? "" : tier.Value.Label;
            }
        }
    }
}
