using System;
using System.Collections.Generic;
using System.Globalization;

namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// The symbols that position text may use for each part of a position, e.g. ° or º for
    /// degrees and ' or ′ for minutes. A matched symbol is consumed together with the white space
    /// around it (not so the decimal sign).
    /// </summary>
    public sealed class CharacterSubstitutionTable
    {
        public enum TokenType
        {
            GeoPrefix,
            Latitude,
            Longitude,
            PlusOrMinus,
            AngleGroup1,
            AngleLabel,
            AngleMinuteLabel,
            AngleSecondLabel,
            DecimalPrefix,
            DecimalGroup,
            DecimalGroup2,
            DecimalToken,
            ExponentialPrefix,
            LatitudeLabel,
            Northerly,
            Southerly,
            Easterly,
            Westerly
        }

        public enum CharacterTableType
        {
            Euro
        }

        private readonly Dictionary<TokenType, string[]> _symbols;
        private readonly Dictionary<char, TokenType> _identifiers;

        public CharacterSubstitutionTable(Dictionary<TokenType, string[]> symbols, Dictionary<char, TokenType> identifiers)
        {
            _symbols = symbols;
            _identifiers = identifiers;
        }

        /// <summary>
        /// European conventions: hemispheres N/S/E/W (also O for east and Z for south), a point
        /// or comma as decimal sign.
        /// </summary>
        public static CharacterSubstitutionTable EuroTable { get; } = new CharacterSubstitutionTable(
            new Dictionary<TokenType, string[]>
            {
                { TokenType.GeoPrefix, new[] { " ", "\t" } },
                { TokenType.Latitude, new[] { "Lat:", "Lat" } },
                { TokenType.Longitude, new[] { "Long:", "Lon:", "Long", "Lon" } },
                { TokenType.PlusOrMinus, new[] { "+" } },
                { TokenType.AngleGroup1, new[] { "-", "−" } },
                { TokenType.AngleLabel, new[] { "°", "º", "˚" } },
                { TokenType.AngleMinuteLabel, new[] { "'", "′", "’" } },
                { TokenType.AngleSecondLabel, new[] { "\"", "″", "”", "''" } },
                { TokenType.DecimalToken, new[] { ".", "," } },
                { TokenType.LatitudeLabel, new[] { ",", ";", "/", " " } },
            },
            new Dictionary<char, TokenType>
            {
                { 'N', TokenType.Northerly },
                { 'S', TokenType.Southerly },
                { 'Z', TokenType.Southerly },
                { 'E', TokenType.Easterly },
                { 'O', TokenType.Easterly },
                { 'W', TokenType.Westerly },
            });

        public static CharacterSubstitutionTable Get(CharacterTableType type) => EuroTable;

        /// <summary>
        /// When the text at <paramref name="iterator"/> starts with a symbol of
        /// <paramref name="token"/>, moves past it and the white space after it and returns true;
        /// otherwise leaves <paramref name="iterator"/> alone.
        /// </summary>
        public bool ApplyAndIterateTo(TokenType token, string inputString, ref int iterator)
        {
            if (_symbols.TryGetValue(token, out var symbols) == false || iterator >= inputString.Length)
            {
                return false;
            }
            // A decimal sign is part of its number, so it must follow the digits directly and the
            // digits must follow it; other symbols may stand between white space.
            bool isDecimal = token == TokenType.DecimalToken;
            foreach (int at in isDecimal ? new[] { iterator } : new[] { SkipWhiteSpace(inputString, iterator), iterator })
            {
                foreach (var symbol in symbols)
                {
                    if (string.Compare(inputString, at, symbol, 0, symbol.Length, StringComparison.OrdinalIgnoreCase) == 0)
                    {
                        iterator = isDecimal ? at + symbol.Length : SkipWhiteSpace(inputString, at + symbol.Length);
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Reads a hemisphere letter after optional white space; null when there is none.
        /// </summary>
        public TokenType? IdentifierParser(string inputString, ref int iterator)
        {
            int i = SkipWhiteSpace(inputString, iterator);
            if (i < inputString.Length && _identifiers.TryGetValue(char.ToUpperInvariant(inputString[i]), out var identifier))
            {
                iterator = SkipWhiteSpace(inputString, i + 1);
                return identifier;
            }
            return null;
        }

        private static int SkipWhiteSpace(string inputString, int i)
        {
            while (i < inputString.Length && char.IsWhiteSpace(inputString[i]))
            {
                i++;
            }
            return i;
        }
    }
}

namespace Zalvedor.Core.Parsing
{
    using Zalvedor.Core.Geo;

    public static class TokenTypeExtensions
    {
        /// <summary>
        /// The character a token stands for in a number. The decimal token is the current
        /// culture's decimal sign, so text rebuilt with it parses in that culture.
        /// </summary>
        public static char AsChar(this CharacterSubstitutionTable.TokenType token)
        {
            switch (token)
            {
                case CharacterSubstitutionTable.TokenType.DecimalToken:
                    return CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator[0];
                case CharacterSubstitutionTable.TokenType.PlusOrMinus:
                    return '+';
                case CharacterSubstitutionTable.TokenType.AngleGroup1:
                    return '-';
                default:
                    throw new ArgumentOutOfRangeException(nameof(token), token, null);
            }
        }
    }
}
