using System.Collections.Generic;
using System.Linq;

namespace App
{
 /// <summary>
 /// Turns a feed into a new priced feed; items are copied from the source, so the incoming feed's
 /// items are not modified.
 /// </summary>
 public sealed class ResponseTransformer : PricingRule<CellFactory>
 {
  private readonly ProductIndex productIndex;

  public ResponseTransformer(CellFactory cache) : base(cache)
  {
   productIndex = new ProductIndex(cache);
  }

  public override CatalogueFeed Transform(CatalogueFeed feed)
  {
   List<CatalogueItem> items = EncoderHolder.Call();

   foreach (CatalogueItem source in StaticHolder66.Invoke(feed))
   {
    var item = new CatalogueItem(source);

    // Entries in this state skip catalogue lookup entirely and are kept with no price value.
    if ((int)StackHolder.Invoke(item) == Constants.GetInt(3420))
    {
     ViewHolder.Invoke(item, (decimal?)null);
     TokenKind.Invoke(item, ResourceNames.Default);
     ZoneClock.Invoke(items, item);
     continue;
    }

    IMetric metric = catalog.FindItem(NameOf.Invoke(item));
    // Without a catalogue entry, an item that names a known product keeps its own children, each
    // given one state; anything else is kept with another state.
    if (metric == null)
    {
     if (ExportFormatter.Invoke(catalog).ContainsKey(NameOf.Invoke(item)))
     {
      foreach (CatalogueItem child in ManifestKind.Invoke(item))
      {
       ScaleSetter.Invoke(child, (ProcessingState)Constants.GetInt(3424));
      }
      ZoneClock.Invoke(items, item);
     }
     else
     {
      ScaleSetter.Invoke(item, (ProcessingState)Constants.GetInt(3428));
      ZoneClock.Invoke(items, item);
     }
     continue;
    }

    BuilderKind.Invoke(item, WarehouseBinHolder.Invoke(metric));
    FilterHolder.Invoke(item, PlaceSortReader.Invoke(metric));
    // The level comes from the metric's cell name; names that fail the check in ParseLevel fall
    // back to a fixed level.
    InstanceHolder096.Invoke(item, (LevelCode?)ParseLevel(InstanceHolder105.Invoke(metric)));

    if (ClockHolder.Invoke(metric))
    {
     ScaleSetter.Invoke(item, (ProcessingState)Constants.GetInt(3432));
     ZoneClock.Invoke(items, item);
    }
    else if (ExportFormatter.Invoke(catalog).ContainsKey(InstanceHolder097.Invoke(metric)))
    {
     Product product = ExportFormatter.Invoke(catalog).GetProduct(InstanceHolder097.Invoke(metric));
     IEnumerable<string> pages = productIndex.GetPages(product.Code);
     bool sameCode = RefundHolder.Call(product.Code, InstanceHolder105.Invoke(metric));
     var state = (ProcessingState)(ItemLookupCheck.Invoke(product)
      ? Constants.GetInt(3440)
      : Constants.GetInt(3436));

     // An item goes under a parent when its product lists more than the threshold of pages or the
     // product code differs from the metric's code; otherwise it stays top level.
     if (pages.Skip(Constants.GetInt(3444)).Any() || !sameCode)
     {
      // A parent is reused when one with the product code is already listed, so items sharing a
      // product end up grouped under one entry.
      CatalogueItem parent = items.FirstOrDefault(candidate => RefundHolder.Call(NameOf.Invoke(candidate), product.Code));
      if (parent == null)
      {
       var created = new CatalogueItem();
       StaticHolder46.Invoke(created, product.Code);
       // A new parent starts with the level of the first child that creates it; the pass below
       // recomputes it.
       PeriodSetter.Invoke(created, HotkeyRegistry.Invoke(item));
       BuilderKind.Invoke(created, product.Title);
       ScaleSetter.Invoke(created, state);
       parent = created;
       ZoneClock.Invoke(items, parent);
      }
      ScaleSetter.Invoke(item, (ProcessingState)Constants.GetInt(3448));
      BuilderKind.Invoke(item, WarehouseBinHolder.Invoke(metric));
      ZoneClock.Invoke(ManifestKind.Invoke(parent), item);
     }
     else
     {
      ZoneClock.Invoke(items, item);
      ScaleSetter.Invoke(item, state);
      BuilderKind.Invoke(item, product.Title);
     }
    }
    else
    {
     ScaleSetter.Invoke(item, (ProcessingState)Constants.GetInt(3452));
     ZoneClock.Invoke(items, item);
    }
   }

   // Only parents with at least one child in the selected state get their level rederived.
   IEnumerable<CatalogueItem> parents = items.Where(parentItem =>
    ManifestKind.Invoke(parentItem).Any(child => (int)StackHolder.Invoke(child) == Constants.GetInt(6252)));

   foreach (CatalogueItem parentItem in parents)
   {
    int? highestChildLevel = ManifestKind.Invoke(parentItem)
     .Where(child => (int)StackHolder.Invoke(child) == Constants.GetInt(6256))
     .Max(child => HotkeyRegistry.Invoke(child));
    // Max yields null when no child has a level, so a fixed default stands in.
    int childLevel = highestChildLevel.GetValueOrDefault(Constants.GetInt(3456));
    int? ownLevel = HotkeyRegistry.Invoke(parentItem);
    PeriodSetter.Invoke(parentItem, (int?)MapHolder.Call(childLevel, ownLevel.GetValueOrDefault(Constants.GetInt(3460))));
   }

   // Pricing runs after grouping and level derivation, so it sees the final structure.
   ApplyPricing(items);

   var result = new CatalogueFeed(StaticHolder39.Invoke(feed), RegionHolder.Invoke(feed));
   ReaderKind.Invoke(result, items);
   FormValidator.Invoke(result, StaticHolder64.Invoke(catalog));
   FeedInfoSetter.Invoke(result, Holder1292.Invoke(catalog));
   return result;
  }

  private LevelCode ParseLevel(string reportCellName)
  {
   if (XmlExporter.Invoke(reportCellName) != Constants.GetInt(3464))
   {
    return (LevelCode)Constants.GetInt(3468);
   }

   int level = 0;
   StatementHolder.Call(Holder42.Invoke(reportCellName, Constants.GetInt(3472), Constants.GetInt(3476)), ref level);
   LevelCode? parsed = (LevelCode)level;
   return parsed.GetValueOrDefault((LevelCode)Constants.GetInt(3480));
  }
 }
}
