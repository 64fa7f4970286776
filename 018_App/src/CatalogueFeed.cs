/*
 * Holds one provider's catalogue. The provider and currency are fixed when it is built, the caller
 * sets a week and date afterwards, and it keeps a mutable list of items whose recommended prices
 * TotalRrp adds up on each read.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
	public sealed class CatalogueFeed
	{
		private readonly string provider;

		private YearWeek catalogueWeek;

		private DateTime catalogueDate;

		private List<CatalogueItem> items;

		private readonly string currency;

		public CatalogueFeed(string provider, string currency)
		{
			this.provider = provider;
			this.currency = currency;
			this.Items = new List<CatalogueItem>();
		}

		public string Provider
		{
			get
			{
				return this.provider;
			}
		}

		public YearWeek CatalogueWeek
		{
			get
			{
				return this.catalogueWeek;
			}
			set
			{
				this.catalogueWeek = value;
			}
		}

		public DateTime CatalogueDate
		{
			get
			{
				return this.catalogueDate;
			}
			set
			{
				this.catalogueDate = value;
			}
		}

		public List<CatalogueItem> Items
		{
			get
			{
				return this.items;
			}
			set
			{
				this.items = value;
			}
		}

		/// <summary>
		/// Items with no RRP are skipped rather than counted as zero, so the result is never null:
		/// items priced 10, none and 5.5 give 15.5, and an empty list gives 0.
		/// </summary>
		public decimal? TotalRrp
		{
			get
			{
				IEnumerable<CatalogueItem> enumerable = Enumerable.Where<CatalogueItem>(this.Items, (CatalogueItem item) => item.RRP.HasValue);
				return new decimal?(Enumerable.Sum<CatalogueItem>(enumerable, (CatalogueItem item) => item.RRP.Value));
			}
		}

		public string Currency
		{
			get
			{
				return this.currency;
			}
		}
	}
}
