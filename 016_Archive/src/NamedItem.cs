/*
 * Base for items that carry a fixed name, rendered as the name, a comma and a newline.
 */
using System;

namespace Archive
{
    public abstract class NamedItem
    {
        private readonly string tag;

        protected NamedItem(string tag)
        {
            this.tag = tag;
        }

        public string Name
		{
			get { return tag; }
		}

		public override string ToString()
		{
			return String.Format("{0},{1}", tag, Environment.NewLine);
		}
    }
}
