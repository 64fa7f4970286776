namespace App {
    using Zalvedor.Core.Geo;
    using System;
    using System.Runtime.CompilerServices;
    
    /// <summary>
    /// Marks each ordered item against the chart catalogue passed to the base class, then prices
    /// the whole list and copies catalogue details onto the feed.
    /// </summary>
    public sealed class ChartUpdateProcessor : PricingRule<ChartCatalog> {
        
        public ChartUpdateProcessor(ChartCatalog chartCatalog) : 
                base(chartCatalog) {
        }
        
        public override CatalogueFeed Transform(CatalogueFeed feed) {
            System.Collections.Generic.List<CatalogueItem> items = EncoderHolder.Call();
            System.Collections.Generic.List<CatalogueItem>.Enumerator enumerator = Holder062.Invoke(StaticHolder66.Invoke(feed));
            CatalogueItem item;
            ChartEntry entry;
            System.Nullable<decimal> price = default(System.Nullable<decimal>);
            try {
                    // Each item is copied into a new CatalogueItem and added before any check, so
                    // every input item appears in the output list, even unknown or withdrawn ones.
                    while (StaticHolder114.Call(ref enumerator)) {
                        item = new CatalogueItem(Holder025.Call(ref enumerator));
                        ZoneClock.Invoke(items, item);
                        if (((int)(StackHolder.Invoke(item)) 
                                    == Constants.Get(3664))) {
                            // Items of this kind skip the catalogue lookup; their price is cleared
                            // to null rather than left at an earlier value.
                            NullableDecimalResetter.Reset(ref price);
                            ViewHolder.Invoke(item, price);
                            TokenKind.Invoke(item, ResourceNames.Default);
                        }
                        else {
                            entry = catalog.FindEntry(NameOf.Invoke(item));
                            if ((entry == null)) {
                                // No entry under this catalogue number, so the item gets the
                                // unknown state and no further details.
                                ScaleSetter.Invoke(item, ((ProcessingState)(Constants.Get(3668))));
                            }
                            else {
                                BuilderKind.Invoke(item, Holder038.Invoke(entry));
                                // Any nonzero status code takes priority over pricing, so a
                                // withdrawn chart is never checked for a product.
                                if (((int)(StaticHolder133.Invoke(entry)) != 0)) {
                                    ScaleSetter.Invoke(item, ((ProcessingState)(Constants.Get(3672))));
                                }
                                else if (InstanceHolder115.Invoke(catalog).ContainsKey(StaticHolder79.Invoke(entry))) {
                                    Product product = InstanceHolder115.Invoke(catalog).GetProduct(StaticHolder79.Invoke(entry));
                                    ScaleSetter.Invoke(item, ((ProcessingState)(ItemLookupCheck.Invoke(product) ? Constants.Get(3680) : Constants.Get(3676))));
                                }
                                else {
                                    // The chart exists but has no priced product, so it cannot be
                                    // sold.
                                    ScaleSetter.Invoke(item, ((ProcessingState)(Constants.Get(3684))));
                                }
                            }
                        }
                    }
            }
            finally {
                // The enumerator is a struct, so it is disposed here directly rather than through
                // a using block on a copy.
                enumerator.Dispose();
            }
            // Pricing runs only after every item has its state, since it works on the finished
            // list.
            ApplyPricing(items);
            ReaderKind.Invoke(feed, items);
            FormValidator.Invoke(feed, InspectionChecklistHolder.Invoke(catalog));
            FeedPropertyHolder.Invoke(feed, StaticHolder98.Invoke(catalog));
            return feed;
        }
    }
}
