/*
 * Holds binary documents in list order and adds name lookups and text rendering on top of the
 * list. Names are matched with ordinal string equality. Format picks either each entry's tree form
 * or the plain concatenated ToString output.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace Archive
{

	public sealed class EntryList: List<BinaryDocument>
	{
        public uint BytesRead { get; internal set; }

        /// <summary>
        /// Returns the first entry whose Name matches, or null if none does.
        /// </summary>
        public BinaryDocument FindByName(string tag)
        {
            return this.FirstOrDefault(fe => fe.Name == tag);
        }

        public List<BinaryDocument> FindAllByName(string tag)
        {
            return this.Where(fe => fe.Name == tag).ToList();
        }

        public int CountByName(string tag)
        {
            return this.Count(fe => fe.Name == tag);
        }

        /// <summary>
        /// Joins each entry's own ToString output with no separator, so any line breaks come from
        /// the entries themselves.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder();

            foreach (var entry in this)
            {
                sb.Append(entry);
            }

            return sb.ToString();
        }

        /// <summary>
        /// A true flag renders each entry through FormatTree, and false falls back to the flat
        /// ToString.
        /// </summary>
        public string Format(bool includeHeader)
        {
            if (includeHeader)
            {
                var sb = new StringBuilder();

                foreach (var entry in this)
                {
                    sb.Append(entry.FormatTree());
                }

                return sb.ToString();
            }

            return ToString();
        }

    }
}
