/*
 * Wraps a Product with a slot index, exposing its title, code and availability, and the price and
 * label of the variant that lookup.FindVariant returns for that index.
 */
namespace App
{
	public struct CatalogueSlot
	{
		public int slotIndex;

		public SkuQuantity[] options;

		public Product lookup;

		public string Label
		{
			get
			{
				return this.lookup.Title;
			}
		}

		public string Code
		{
			get
			{
				return this.lookup.Code;
			}
		}

		public bool IsAvailable
		{
			get
			{
				return ProductAvailability.Get(this.lookup);
			}
		}

		public decimal? Price
		{
			get
			{
				// When no variant exists for the index, Price and Summary both return null instead
				// of a value.
				PriceTier? tier = this.lookup.FindVariant(this.slotIndex);
				if (!tier.HasValue)
				{
					return null;
				}
				PriceTier value = tier.Value;
				return new decimal?(value.Price);
			}
		}

		public string Summary
		{
			get
			{
				PriceTier? tier = this.lookup.FindVariant(this.slotIndex);
				if (!tier.HasValue)
				{
					return null;
				}
				PriceTier value = tier.Value;
				return value.Label;
			}
		}
	}
}
