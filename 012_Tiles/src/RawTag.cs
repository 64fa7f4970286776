using Tiles;
using System;

namespace Tiles
{
    /// <summary>
    /// Attribute tag: an id and its unparsed text. The kind and description are looked up through
    /// the catalogue on each access.
    /// </summary>
    public sealed class RawTag
    {
        private readonly ushort id;

        private readonly Catalogue catalogue;

        private readonly string rawValue;

        internal
        RawTag(
        Catalogue catalogue,
        ushort id,
        string rawValue
            )
        {
            this.catalogue = catalogue;
            this.id = id;
            this.rawValue = rawValue;
        }

        internal
        RawTag(
        TileGeoSource source,
        ushort id,
        string rawValue
            )
            : this(
                    ReaderRegistry.Get(source.Layout)

            , id, rawValue)
        {
            // Assigns the catalogue again after the chained constructor has set it. The value
            // comes from the same call.
            catalogue = ReaderRegistry.Get(source.Layout);
        }


        public
            ushort Id
        {
            get
            {
                return id;
            }
        }

        public
            string
            RawValue
        {
            get
            {
                return rawValue;
            }
        }

        public
            string KindName
        {
            get
            {
                return (this.Region.Name);
            }
        }

        public
            string Description
        {
            get
            {
                return
                    (this.Region.Acronym);
            }
        }

        /// <summary>
        /// Not cached: every KindName or Description access does a fresh page lookup by id.
        /// </summary>
        RegionInfo Region
        {
            get
            {
                return
                    catalogue.
                    GetPage(id);
            }
        }

        public
        override
        string ToString()
        {
            // Joins the kind name, description and raw value with two fixed separator strings in
            // between.
            var
            parts
            = new string[ResourceBuffer.ReadInt32(44)];

            parts[ResourceBuffer.ReadInt32(48)] = KindName;
            parts[ResourceBuffer.ReadInt32(52)] = PrefixedStringReader.ReadString(68);
            parts[ResourceBuffer.ReadInt32(56)] = Description;
            parts[ResourceBuffer.ReadInt32(60)] = PrefixedStringReader.ReadString(73);
            parts[ResourceBuffer.ReadInt32(64)] = RawValue;

            return (string.Concat(parts));
        }

        public
        int
            AsInt(int defaultValue = 0)
        {
            int value;
            // Parsing uses the current culture. Null, empty or out-of-range text returns
            // defaultValue.
            if (Int32.TryParse(this.RawValue, out value))
                return (value);
            else
                return (defaultValue);
        }

        public
        double
            AsDouble(double defaultValue = 0)
        {
            double value;
            // Uses the invariant culture, so "1.5" parses the same on every machine. Text that
            // fails to parse returns defaultValue.
            if (Double.TryParse(this.RawValue, System.Globalization.NumberStyles.Float,
                    System.Globalization.CultureInfo.InvariantCulture
                    , out value))
                return (value);
            else
                return (defaultValue);
        }
    }
}
