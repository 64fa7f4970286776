/*
 * Describes one catalogue entry as a set of optional values plus a tree of sub-items; the copy
 * constructor duplicates that whole tree so a copy can be edited without touching the entry it
 * came from.
 */
using System.Collections.Generic;
using System.Linq;

namespace App
{
	public sealed class CatalogueItem
	{
		private int? id;

		private string name;

		private string description;

		private decimal? rrp;

		private string currency;

		private int? period;

		private long? scale;

		private LevelCode? intendedUsage;

		private ProcessingState status;

		private List<CatalogueItem> subItems;

		/// <summary>
		/// Starts with an empty sub-item list so callers can add children without a null check.
		/// </summary>
		public CatalogueItem()
		{
			this.SubItems = new List<CatalogueItem>();
		}

		/// <summary>
		/// Scalar and string values are assigned directly, while SubItems is rebuilt by calling
		/// this same constructor on each child, which recurses down the tree: copying an entry with
		/// two children, each holding one child, creates five new objects and shares no list with
		/// the original.
		/// </summary>
		public CatalogueItem(CatalogueItem other)
		{
			this.Id = other.Id;
			this.Name = other.Name;
			this.Description = other.Description;
			this.IntendedUsage = other.IntendedUsage;
			this.Status = other.Status;
			this.RRP = other.RRP;
			this.Currency = other.Currency;
			this.Period = other.Period;
			this.Scale = other.Scale;
			IEnumerable<CatalogueItem> enumerable = other.SubItems;
			this.SubItems = Enumerable.ToList<CatalogueItem>(Enumerable.Select<CatalogueItem, CatalogueItem>(enumerable, (CatalogueItem subItem) => new CatalogueItem(subItem)));
		}

		public int? Id
		{
			get
			{
				return this.id;
			}
			set
			{
				this.id = value;
			}
		}

		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}

		public string Description
		{
			get
			{
				return this.description;
			}
			set
			{
				this.description = value;
			}
		}

		public decimal? RRP
		{
			get
			{
				return this.rrp;
			}
			set
			{
				this.rrp = value;
			}
		}

		public string Currency
		{
			get
			{
				return this.currency;
			}
			set
			{
				this.currency = value;
			}
		}

		public int? Period
		{
			get
			{
				return this.period;
			}
			set
			{
				this.period = value;
			}
		}

		public long? Scale
		{
			get
			{
				return this.scale;
			}
			set
			{
				this.scale = value;
			}
		}

		public LevelCode? IntendedUsage
		{
			get
			{
				return this.intendedUsage;
			}
			set
			{
				this.intendedUsage = value;
			}
		}

		public ProcessingState Status
		{
			get
			{
				return this.status;
			}
			set
			{
				this.status = value;
			}
		}

		public List<CatalogueItem> SubItems
		{
			get
			{
				return this.subItems;
			}
			set
			{
				this.subItems = value;
			}
		}
	}
}
