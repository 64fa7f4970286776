/*
 * Holds a color as four read-only byte channels. New colors are derived rather than changed in
 * place: WithAlpha and ScaleAlpha copy red, green and blue and replace only alpha, and FromArgb
 * unpacks a packed 32-bit value. Text output goes through string.Format, using format strings from
 * EmbeddedStrings and argument counts and slot positions from EmbeddedData, so those stored values
 * decide where each channel appears.
 */
using System;

namespace Zalvedor.Draw
{ /// <summary>
  /// RGBA color struct
  /// </summary>
    public struct MarkerCategory : IEquatable<MarkerCategory>
    {
        private readonly byte _red;//uint8 // Red      ( 0 -> 255 )
        private readonly byte _green;//uint8 // Green    ( 0 -> 255 )
        private readonly byte _blue;//uint8 // Blue     ( 0 -> 255 )
        private readonly byte _alpha;//uint8 // Alpha    ( 0 -> 255 )

        /// <summary>
        /// Alpha is not a parameter here; it comes from the integer at offset 96 of EmbeddedData,
        /// cast to a byte.
        /// </summary>
        public MarkerCategory(byte red, byte green, byte blue)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _alpha = (byte)EmbeddedData.ReadInt32(96);
        }

        public MarkerCategory(byte red, byte green, byte blue, byte alpha)
        {
            _red = red;
            _green = green;
            _blue = blue;
            _alpha = alpha;
        }

        /// <summary>
        /// The array length and each channel's slot index are read from EmbeddedData. A slot index
        /// at or beyond that length would throw IndexOutOfRangeException before formatting.
        /// </summary>
        public override string ToString()
        {
            string format = EmbeddedStrings.ReadString(1);
            object[] values = new object[EmbeddedData.ReadInt32(4)];
            values[EmbeddedData.ReadInt32(8)] = Red;
            values[EmbeddedData.ReadInt32(12)] = Green;
            values[EmbeddedData.ReadInt32(16)] = Blue;
            values[EmbeddedData.ReadInt32(20)] = Alpha;
            return string.Format(format, values);
        }

        /// <summary>
        /// Applies four stored search-and-replace pairs in this fixed order, each on the previous
        /// result, then formats with channels at stored slots. A null template throws on the first
        /// Replace, and unmatched braces left in the template make string.Format throw
        /// FormatException.
        /// </summary>
        public string FormatTemplate(string template)
        {
            template = template.Replace(EmbeddedStrings.ReadString(52), EmbeddedStrings.ReadString(55));
            template = template.Replace(EmbeddedStrings.ReadString(68), EmbeddedStrings.ReadString(71));
            template = template.Replace(EmbeddedStrings.ReadString(84), EmbeddedStrings.ReadString(87));
            template = template.Replace(EmbeddedStrings.ReadString(100), EmbeddedStrings.ReadString(103));
            string format = template;
            object[] values = new object[EmbeddedData.ReadInt32(24)];
            values[EmbeddedData.ReadInt32(28)] = Red;
            values[EmbeddedData.ReadInt32(32)] = Green;
            values[EmbeddedData.ReadInt32(36)] = Blue;
            values[EmbeddedData.ReadInt32(40)] = Alpha;
            return string.Format(format, values);
        }

        public byte Red { get { return _red; } }

        public byte Green { get { return _green; } }

        public byte Blue { get { return _blue; } }

        public byte Alpha { get { return _alpha; } }

        /// <summary>
        /// Get a color from a 32-bit value: #AARRGGBB
        /// </summary>
        internal static MarkerCategory FromArgb(UInt32 rgbaAsUInt32)
        {
            // Each channel is masked and then shifted down, so the top byte is alpha. For
            // 0x80FF4020 this gives alpha 128, red 255, green 64 and blue 32.
            byte alpha = (byte)(((UInt32)rgbaAsUInt32 & 0xFF000000) >> 24);
            byte red = (byte)(((UInt32)rgbaAsUInt32 & 0x00FF0000) >> 16);
            byte green = (byte)(((UInt32)rgbaAsUInt32 & 0x0000FF00) >> 8);
            byte blue = (byte)(((UInt32)rgbaAsUInt32 & 0x000000FF) >> 0);

            return new MarkerCategory(red, green, blue, alpha);
        }


        public MarkerCategory WithAlpha(byte alphaValue)
        {
            return new MarkerCategory(_red, _green, _blue, alphaValue);
        }

        /// <summary>
        /// return a new color with the same Red, Green and Blue channel, and an Alpha scaled by the given transparency
        /// </summary>
        public MarkerCategory ScaleAlpha(float transparency)
        {
            // The bounds are the doubles at offsets 72 and 80 of EmbeddedData; the float is
            // widened to double for the comparison.
            if (transparency < EmbeddedData.ReadDouble(72) || transparency > EmbeddedData.ReadDouble(80))
            {
                throw new ArgumentException("transparency");
            }
            // The new alpha is the float at offset 88 times transparency, truncated by the byte
            // cast. The current alpha is not used.
            return new MarkerCategory(_red, _green, _blue, (byte)(EmbeddedData.ReadSingle(88) * transparency));
        }

        public bool Equals(MarkerCategory other)
        {
            return _red == other._red && _green == other._green && _blue == other._blue && _alpha == other._alpha;
        }
    }
}
