/*
 * Builds two views over a CellFactory's entries: a dictionary from MetricName to MetricUnit, and a
 * lookup grouping those pairs by PairValue.Get; Resolve and GetPages answer queries from them.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App
{
	public sealed class ProductIndex
	{
		private Dictionary<string, string> namesByCode;

		private ILookup<string, string> lookup;

		public ProductIndex(CellFactory source)
		{
			IList<IMetric> entries = source.ItemList;
			// ToDictionary throws if two entries share the same MetricName key.
			this.namesByCode = Enumerable.ToDictionary<IMetric, string, string>(entries, (IMetric entry) => MetricName.Get(entry), (IMetric entry) => MetricUnit.Get(entry));
			this.lookup = Enumerable.ToLookup<KeyValuePair<string, string>, string, string>(this.namesByCode, (KeyValuePair<string, string> pair) => PairValue.Get(ref pair), (KeyValuePair<string, string> pair) => PairKey.Get(ref pair));
		}

		public string Resolve(string key)
		{
			string result;
			// A dictionary key is tried first; a string found only as a lookup group key is
			// returned as given, and anything else gives null.
			if (this.namesByCode.TryGetValue(key, out result))
			{
				return result;
			}
			if (this.lookup.Contains(key))
			{
				return key;
			}
			return null;
		}

		public IEnumerable<string> GetPages(string name)
		{
			if (this.lookup.Contains(name))
			{
				return this.lookup[name];
			}
			return Enumerable.Empty<string>();
		}
	}
}
