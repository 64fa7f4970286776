/*
 * Describes a location by a media number, by an exchange-set number with its base or update type,
 * or by both, in an immutable value. Values come from the constructors or from Parse, and ToString
 * writes text that Parse reads back: (3, UPDATE, 12) prints "3 (U12)" and parses to the same
 * fields. ToMedia narrows a location to one part. Equality and hashing use all three fields.
 */
using System;
using System.Xml.Serialization;

namespace Zalvedor.Core.Enc.Exchange
{
    public struct MediaLocation : IEquatable<MediaLocation>
    {
        private readonly int mediaNumber;
        private readonly MediaType mediaType;
        private readonly int exchangeSetNumber;

        /// <summary>
        /// Media number only, so the type is Unknown, the set number is 0, and ToString prints just
        /// the number.
        /// </summary>
        public MediaLocation(int mediaNumber)
            : this(mediaNumber, MediaType.Unknown, 0)
        { }

        public MediaLocation(MediaType mediaType, int exchangeSetNumber)
            : this(0, mediaType, exchangeSetNumber)
        { }

        public MediaLocation(int mediaNumber, MediaType mediaType, int exchangeSetNumber)
        {
            this.mediaNumber = mediaNumber;
            this.mediaType = mediaType;
            this.exchangeSetNumber = exchangeSetNumber;
        }

        public int MediaNumber => mediaNumber;
        public MediaType Type => mediaType;
        /// <summary>
        /// Any type other than UPDATE, Unknown included, prints as 'B', so (0, Unknown, 5) prints
        /// "B5" and parses back as BASE.
        /// </summary>
        private char mediaTypePrefix => Type == MediaType.UPDATE ? 'U' : 'B';
        public int ExchangeSetNumber => exchangeSetNumber;

        /// <summary>
        /// Type is ignored here, so (0, UPDATE, 0) counts as empty even though Equals tells it
        /// apart from the default value.
        /// </summary>
        public bool IsEmpty => ((MediaNumber == 0) && (ExchangeSetNumber == 0));

        public MediaLocation ToMedia()
        {
            if (IsEmpty)
            {
                return this;
            }

            // A positive media number wins and the set is dropped, so (3, UPDATE, 12) gives (3,
            // Unknown, 0). Otherwise the media number becomes 0 and the type and set stay.
            if (MediaNumber > 0)
            {
                return new MediaLocation(MediaNumber);
            }

            return new MediaLocation(Type, ExchangeSetNumber);
        }

        public override string ToString()
        {
            if (MediaNumber > 0)
            {
                if (ExchangeSetNumber == 0)
                {
                    return $"{MediaNumber}";
                }

                return $"{MediaNumber} ({mediaTypePrefix}{ExchangeSetNumber})";
            }

            if (ExchangeSetNumber > 0)
            {
                return $"{mediaTypePrefix}{ExchangeSetNumber}";
            }

            // Parse rejects this text: 'U' is read as an update prefix, and "nknown" then fails
            // int.Parse.
            return "unknown";
        }

        public string GetExchangeSetName()
        {
            // Gives the same prefix-and-number text as the set part of ToString, or an empty
            // string when the set number is not positive.
            if (ExchangeSetNumber > 0)
            {
                return $"{mediaTypePrefix}{ExchangeSetNumber}";
            }

            return "";
        }

        /// <summary>
        /// Reads the forms that ToString writes and the media columns of the exchange-set files:
        /// "3" or "M3" is medium 3, "U12" or "B2" an update or base exchange set, "3 (U12)" both.
        /// Parts may also be split by ';'. Blank text gives the empty location.
        /// </summary>
        public static MediaLocation Parse(ReadOnlySpan<char> s)
        {
            int media = 0, set = 0;
            var type = MediaType.Unknown;
            // Spaces and parentheses also split the text, so "3 (U12)" yields "3" and "U12". A
            // later part of the same kind overwrites an earlier one.
            foreach (var raw in s.ToString().Split(new[] { ';', ' ', '(', ')' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var part = raw.Trim();
                char c = char.ToUpperInvariant(part[0]);
                if (char.IsDigit(c))
                    media = int.Parse(part, System.Globalization.CultureInfo.InvariantCulture);
                else if (c == 'M' && part.Length > 1)
                    media = int.Parse(part.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
                else if ((c == 'B' || c == 'U') && part.Length > 1)
                {
                    type = c == 'B' ? MediaType.BASE : MediaType.UPDATE;
                    set = int.Parse(part.Substring(1), System.Globalization.CultureInfo.InvariantCulture);
                }
                else
                    throw new FormatException("Unknown media location: " + s.ToString());
            }
            // Fields not seen keep 0 or Unknown, so "U12" yields media number 0.
            return new MediaLocation(media, type, set);
        }

        public override bool Equals(object obj)
        {
            if (obj is MediaLocation location)
            {
                return Equals(location);
            }
            return false;
        }

        public bool Equals(MediaLocation other)
        {
            return (MediaNumber == other.MediaNumber)
                && (Type == other.Type)
                && (ExchangeSetNumber == other.ExchangeSetNumber);
        }

        public override int GetHashCode()
        {
            // Mixes the same three fields that Equals compares, so equal locations hash alike.
            int hashCode = 1084879320;
            hashCode = hashCode * -1521134295 + MediaNumber.GetHashCode();
            hashCode = hashCode * -1521134295 + Type.GetHashCode();
            hashCode = hashCode * -1521134295 + ExchangeSetNumber.GetHashCode();
            return hashCode;
        }

        public static bool operator ==(MediaLocation left, MediaLocation right) => left.Equals(right);

        public static bool operator !=(MediaLocation left, MediaLocation right) => !(left == right);
    }
}
