/*
 * Builds a new feed from an incoming one by copying each item and looking up its name in the
 * catalog. The lookup sets the item's description, scale, usage level and status, and decides
 * where the item goes. It either stays at top level or is nested under a parent named by the
 * product code, and that parent is created the first time it is needed. A second pass raises each
 * parent's usage level from its children. Pricing then runs, and the result takes its week and
 * update date from the catalog.
 */
using System.Collections.Generic;
using System.Linq;

namespace App
{
 public sealed class ResponseTransformer : PricingRule<CellFactory>
 {
  /// <summary>
  /// Built once from the same cache that is passed to the base class, and used only to look up the
  /// pages for a product code.
  /// </summary>
  private readonly ProductIndex productIndex;

  public ResponseTransformer(CellFactory cache) : base(cache)
  {
   productIndex = new ProductIndex(cache);
  }

  public override CatalogueFeed Transform(CatalogueFeed feed)
  {
   // Parents created inside the loop also go into this list, so later items with the same product
   // code find them there.
   List<CatalogueItem> items = ItemListFactory.Create();

   foreach (CatalogueItem source in FeedItems.Get(feed))
   {
    var item = new CatalogueItem(source);

    // Items in this status skip the catalog lookup: the price is cleared, the currency is reset to
    // its default and the item stays at top level.
    if ((int)ItemStatus.Get(item) == Constants.GetInt(3420))
    {
     ItemPriceSetter.Set(item, null);
     ItemCurrencySetter.Set(item, ResourceNames.Default);
     ItemListAdder.Add(items, item);
     continue;
    }

    IMetric metric = catalog.FindItem(ItemName.Get(item));
    if (metric == null)
    {
     // The name matches no metric but is a pricing key, so the item is kept and each of its
     // sub-items gets one status.
     if (CellFactoryPricing.Get(catalog).ContainsKey(ItemName.Get(item)))
     {
      foreach (CatalogueItem child in ItemSubItems.Get(item))
      {
       ItemStatusSetter.Set(child, (ProcessingState)Constants.GetInt(3424));
      }
      ItemListAdder.Add(items, item);
     }
     else
     {
      ItemStatusSetter.Set(item, (ProcessingState)Constants.GetInt(3428));
      ItemListAdder.Add(items, item);
     }
     continue;
    }

    ItemDescriptionSetter.Set(item, MetricTitle.Get(metric));
    ItemScaleSetter.Set(item, MetricScale.Get(metric));
    // The usage level comes from the metric's name through ParseLevel, not from the source item.
    ItemUsageSetter.Set(item, (LevelCode?)ParseLevel(MetricName.Read(metric)));

    if (MetricSuppressed.Get(metric))
    {
     ItemStatusSetter.Set(item, (ProcessingState)Constants.GetInt(3432));
     ItemListAdder.Add(items, item);
    }
    else if (CellFactoryPricing.Get(catalog).ContainsKey(MetricUnit.Read(metric)))
    {
     Product product = CellFactoryPricing.Get(catalog).GetProduct(MetricUnit.Read(metric));
     IEnumerable<string> pages = productIndex.GetPages(product.Code);
     bool sameCode = TextEquality.Matches(product.Code, MetricName.Read(metric));
     // The status depends on product availability and goes either to this item or to a newly
     // created parent.
     var state = (ProcessingState)(ProductAvailability.Read(product)
      ? Constants.GetInt(3440)
      : Constants.GetInt(3436));

     // Skip(n).Any() is true only when there are more than n pages. Either that or a metric name
     // different from the product code nests the item.
     if (pages.Skip(Constants.GetInt(3444)).Any() || !sameCode)
     {
      // Only top-level items are searched, so a matching item already nested elsewhere is not
      // reused.
      CatalogueItem parent = items.FirstOrDefault(candidate => TextEquality.Matches(ItemName.Get(candidate), product.Code));
      if (parent == null)
      {
       var created = new CatalogueItem();
       ItemNameSetter.Set(created, product.Code);
       ItemUsageLevelSetter.Set(created, ItemUsageLevel.Get(item));
       ItemDescriptionSetter.Set(created, product.Title);
       ItemStatusSetter.Set(created, state);
       parent = created;
       ItemListAdder.Add(items, parent);
      }
      // A nested child keeps the metric title and gets its own status, while the parent carries
      // the product title.
      ItemStatusSetter.Set(item, (ProcessingState)Constants.GetInt(3448));
      ItemDescriptionSetter.Set(item, MetricTitle.Get(metric));
      ItemListAdder.Add(ItemSubItems.Get(parent), item);
     }
     else
     {
      // The product title here replaces the metric title that was set earlier.
      ItemListAdder.Add(items, item);
      ItemStatusSetter.Set(item, state);
      ItemDescriptionSetter.Set(item, product.Title);
     }
    }
    else
    {
     ItemStatusSetter.Set(item, (ProcessingState)Constants.GetInt(3452));
     ItemListAdder.Add(items, item);
    }
   }

   // Top-level items that have at least one child in a given status. A different status picks
   // which children count toward the level below, so a parent can have none of them.
   IEnumerable<CatalogueItem> parents = items.Where(parentItem =>
    ItemSubItems.Get(parentItem).Any(child => (int)ItemStatus.Get(child) == Constants.GetInt(6252)));

   foreach (CatalogueItem parentItem in parents)
   {
    // For int?, Max skips nulls and returns null when no child qualifies, so the default on the
    // next line applies in that case.
    int? highestChildLevel = ItemSubItems.Get(parentItem)
     .Where(child => (int)ItemStatus.Get(child) == Constants.GetInt(6256))
     .Max(child => ItemUsageLevel.Get(child));
    int childLevel = highestChildLevel.GetValueOrDefault(Constants.GetInt(3456));
    int? ownLevel = ItemUsageLevel.Get(parentItem);
    ItemUsageLevelSetter.Set(parentItem, IntMax.Of(childLevel, ownLevel.GetValueOrDefault(Constants.GetInt(3460))));
   }

   // Pricing runs only after nesting and the level roll-up are complete.
   ApplyPricing(items);

   // Provider and currency come from the input feed.
   var result = new CatalogueFeed(FeedProvider.Get(feed), FeedCurrency.Get(feed));
   FeedItemsSetter.Set(result, items);
   FeedWeekSetter.Set(result, CellFactoryWeek.Get(catalog));
   FeedCatalogueDateSetter.Set(result, CellFactoryUpdateDate.Get(catalog));
   return result;
  }

  private LevelCode ParseLevel(string reportCellName)
  {
   // A name of any other length gets a fixed fallback code without any parsing.
   if (TextLength.Get(reportCellName) != Constants.GetInt(3464))
   {
    return (LevelCode)Constants.GetInt(3468);
   }

   int level = 0;
   IntParse.TryParse(CellNamePart.Substring(reportCellName, Constants.GetInt(3472), Constants.GetInt(3476)), ref level);
   LevelCode? parsed = (LevelCode)level;
   return parsed.GetValueOrDefault((LevelCode)Constants.GetInt(3480));
  }
 }
}
