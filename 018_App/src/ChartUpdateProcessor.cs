/*
 * Rebuilds a catalogue feed against a chart catalog. Each incoming item is wrapped in a new
 * CatalogueItem, added to a fresh list in input order, and given a status from its own status, the
 * matching chart entry and the catalog's pricing. The base class's ApplyPricing then runs once
 * over the whole list. The same feed object is returned, carrying the new items and the catalog's
 * week and update date.
 */
namespace App {
    using Zalvedor.Core.Geo;
    using System;
    using System.Runtime.CompilerServices;
    
    public sealed class ChartUpdateProcessor : PricingRule<ChartCatalog> {
        
        public ChartUpdateProcessor(ChartCatalog chartCatalog) : 
                base(chartCatalog) {
        }
        
        public override CatalogueFeed Transform(CatalogueFeed feed) {
            System.Collections.Generic.List<CatalogueItem> items = ItemListFactory.Create();
            System.Collections.Generic.List<CatalogueItem>.Enumerator enumerator = CatalogueItemEnumerator.Get(FeedItems.Get(feed));
            CatalogueItem item;
            ChartEntry entry;
            System.Nullable<decimal> price = default(System.Nullable<decimal>);
            try {
                    // The list enumerator is a struct, so it is advanced through ref; advancing a
                    // copy would leave this one on its first position. The finally block disposes
                    // it even if an item throws.
                    while (CatalogueItemEnumeratorMove.Next(ref enumerator)) {
                        item = new CatalogueItem(CatalogueItemEnumeratorCurrent.Get(ref enumerator));
                        ItemListAdder.Add(items, item);
                        // Items already in this state keep it and skip the chart lookup. Their
                        // price is reset and their currency is set to the default.
                        if (((int)(ItemStatus.Get(item)) 
                                    == Constants.Get(3664))) {
                            NullableDecimalResetter.Reset(ref price);
                            ItemPriceSetter.Set(item, price);
                            ItemCurrencySetter.Set(item, ResourceNames.Default);
                        }
                        else {
                            // The lookup is by item name. For example, an unknown name ends with
                            // the status set from one constant and its description left unchanged.
                            entry = catalog.FindEntry(ItemName.Get(item));
                            if ((entry == null)) {
                                ItemStatusSetter.Set(item, ((ProcessingState)(Constants.Get(3668))));
                            }
                            else {
                                ItemDescriptionSetter.Set(item, ChartEntryTitle.Get(entry));
                                // Any nonzero chart status wins over pricing. Only status zero
                                // reaches the pricing check, which picks between two constants by
                                // product availability, or a third when the number is unpriced.
                                if (((int)(ChartEntryStatus.Get(entry)) != 0)) {
                                    ItemStatusSetter.Set(item, ((ProcessingState)(Constants.Get(3672))));
                                }
                                else if (ChartCatalogPricing.Get(catalog).ContainsKey(ChartEntryCatalogNumber.Get(entry))) {
                                    Product product = ChartCatalogPricing.Get(catalog).GetProduct(ChartEntryCatalogNumber.Get(entry));
                                    ItemStatusSetter.Set(item, ((ProcessingState)(ProductAvailability.Read(product) ? Constants.Get(3680) : Constants.Get(3676))));
                                }
                                else {
                                    ItemStatusSetter.Set(item, ((ProcessingState)(Constants.Get(3684))));
                                }
                            }
                        }
                    }
            }
            finally {
                enumerator.Dispose();
            }
            ApplyPricing(items);
            FeedItemsSetter.Set(feed, items);
            FeedWeekSetter.Set(feed, ChartCatalogWeek.Get(catalog));
            FeedDateSetter.Set(feed, ChartCatalogUpdateDate.Get(catalog));
            return feed;
        }
    }
}
