/*
 * Pairs an attribute's numeric code and raw string value with its info object, and turns the raw
 * value into display text. GetValueDecoded picks a path from the info's type: list values are
 * split and each code is mapped to a value name, enumerated values are parsed and looked up, and
 * coded strings whose code is in the date set are reformatted as dates. Whenever a path cannot
 * decode, the raw Value is returned unchanged. Name, Acronym, Type, decoding and ToString all read
 * through the info object, so they need Exists to be true.
 */
using Zalvedor.Core.Enc.ProductSpecifications;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace Zalvedor.Core.Enc
{
    public partial struct S57Attribute : IS57Attribute
    {
        private readonly IS57AttributeInfo _attributeInfo;
        private readonly string _value;
        private readonly UInt16 _code;

        public S57Attribute(IS57AttributeInfo info, UInt16 code, string value)
        {
            _attributeInfo = info;
            _code = code;
            _value = value;
        }

        #region Properties

        public IS57AttributeInfo AttributeInfo => _attributeInfo;
        public string Name => AttributeInfo.Name;
        public string Acronym => AttributeInfo.Acronym;
        public AttributeType Type => AttributeInfo.Type;
        public UInt16 Code => _code;
        public string Value => _value;
        /// <summary>
        /// A default-constructed struct has no info object, so Exists is false for it.
        /// </summary>
        public bool Exists => _attributeInfo != null;

        #endregion

        #region Decoded Values

        public string GetValueDecoded()
        {
            return GetValueDecoded(CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The culture is used only to format date and time output; list and enumerated names come
        /// straight from the value info list.
        /// </summary>
        public string GetValueDecoded(CultureInfo cultureInfo)
        {
            switch (this.AttributeInfo.Type)
            {
                case AttributeType.List:
                    try
                    {
                        List<String> result = new List<string>();
                        // Splitting on ',' or '/' turns "1,3" into "1" and "3"; an empty entry, as
                        // in "1,,3", becomes the no-information text.
                        foreach (var item in GetValueListAsStrings())
                        {
                            if (String.IsNullOrEmpty(item))
                                result.Add(Strings.Meaning_NoInformation);
                            else
                            {
                                // A non-numeric item throws FormatException here, which sends the
                                // whole list back as the raw Value.
                                UInt16 code = UInt16.Parse(item, CultureInfo.InvariantCulture);
                                var info = this.AttributeInfo.ValueInfoList.FirstOrDefault(t => t.Code == code);
                                // When no value info has this code, the item's own text is kept,
                                // so "1,99" can decode to a name followed by "99".
                                if (info.Name != null)
                                    result.Add(info.Name);
                                else
                                    result.Add(item);
                            }
                        }
                        // An empty Value yields no items, so control falls through to the break
                        // and the raw (empty) Value is returned.
                        if (result.Count > 0)
                            return String.Join(Strings.Division, result);
                    }
                    catch (FormatException)
                    {
                        return Value;
                    }
                    break;
                case AttributeType.Enumerated:
                    {
                        // Empty or null values are returned as they are, before any parse is
                        // attempted.
                        if (String.IsNullOrEmpty(Value))
                            return Value;
                        try
                        {
                            UInt32 code = this.GetValueAsUInt32();
                            var info = this.AttributeInfo.ValueInfoList.FirstOrDefault(t => t.Code == code);
                            // An unknown code has no name, so the raw text is shown instead of an
                            // empty string.
                            if (info.Name == null)
                                return Value;
                            else
                                return info.Name;
                        }
                        catch (FormatException)
                        {
                            return Value;
                        }
                    }
                case AttributeType.CodedString:
                    // Only codes listed in DateAttributes are treated as dates; other coded
                    // strings keep their raw text.
                    if (IsDateTimeAttribute())
                    {
                        // FormatDate returns null when nothing parses, which falls through to the
                        // raw Value.
                        var formattedDate = FormatDate(cultureInfo);
                        if (formattedDate != null)
                        {
                            return formattedDate;
                        }
                    }
                    break;
            }

            return Value;
        }

        public string[] GetValueListAsStrings()
        {
            // Only list attributes may be split; calling this on any other type throws.
            if (this.AttributeInfo.Type != AttributeType.List)
                throw new InvalidOperationException(Strings.Except_OperationNotValidWithThisEncodingType);

            if (String.IsNullOrEmpty(this.Value))
                return Array.Empty<String>();

            return Value.Split(',', '/');
        }

        public IEnumerable<AttributeValueInfo> ListValues
        {
            get
            {
                // The property is lazy: Value is walked only when the sequence is enumerated, and
                // each step consumes 'used' characters from the current position.
                var listValues = Value;
                int pointer = 0;
                var valueInfoDicitionary = this.AttributeInfo.ValueInfoDictionary;

                while (pointer < listValues.Length)
                {
                    // The helper reads one code from the remaining span and reports how many
                    // characters it consumed, so pointer moves past both the code and its
                    // separator.
                    ushort val = (ushort)GetListAttributeCode(listValues.AsSpan(pointer), out int used);
                    pointer += used;
                    if (!valueInfoDicitionary.TryGetValue(val, out var valueInfo))
                        valueInfo = new AttributeValueInfo(Code, null);
                    yield return valueInfo;
                }
            }
        }

        #endregion

        #region Access Value as DateTime

        /// <summary>
        /// Accepts exactly 8 (yyyyMMdd), 6 (yyyyMM, day set to 1) or 4 (yyyy, month and day set to
        /// 1) characters; any other length throws ArgumentException.
        /// </summary>
        public DateTime GetValueAsDateTime()
        {
            try
            {
                if (this.Value.Length == 8)
                    return new DateTime(Int32.Parse(this.Value.Substring(0, 4), CultureInfo.InvariantCulture),
                                        Int32.Parse(this.Value.Substring(4, 2), CultureInfo.InvariantCulture),
                                        Int32.Parse(this.Value.Substring(6, 2), CultureInfo.InvariantCulture));
                if (this.Value.Length == 6)
                    return new DateTime(Int32.Parse(this.Value.Substring(0, 4), CultureInfo.InvariantCulture),
                                        Int32.Parse(this.Value.Substring(4, 2), CultureInfo.InvariantCulture),
                                        1);
                if (this.Value.Length == 4)
                    return new DateTime(Int32.Parse(this.Value.Substring(0, 4), CultureInfo.InvariantCulture),
                                        1,
                                        1);

            } catch (FormatException) {  }
            throw new ArgumentException(String.Format(Strings.Attribute_ValueIsNot_ValidDateFormat, this.Value));
        }

        /// <summary>
        /// Tries the most specific forms first: a dashed date, then a time with zone, then compact
        /// digit strings; returns null for values shorter than 4 characters or when none parse.
        /// </summary>
        private string FormatDate(CultureInfo cultureInfo)
        {
            if (this.Value.Length >= 4)
            {
                if (Regex.IsMatch(Value, Strings.DateRegex_yyyyDashMMDashdd))
                {
                    // Input is parsed with a fixed en-US culture, while output uses the caller's
                    // culture.
                    if (DateTime.TryParseExact(Value, new string[] { "yyyy-MM-dd" }, new CultureInfo("en-US"), DateTimeStyles.None, out DateTime dateValue))
                    {
                        return dateValue.ToString("dd.MM.yyyy", cultureInfo);
                    }
                }
                    
                if (Regex.IsMatch(Value, Strings.DateTime_TimeZone))
                {
                    if (DateTime.TryParseExact(Value, new string[] { "HH:mm:ss zzz" }, new CultureInfo("en-US"), DateTimeStyles.None, out DateTime timeValue))
                    {
                        return timeValue.ToString("t", cultureInfo);
                    }
                }

                var year = this.Value.Substring(0, 4);
                var rest = this.Value.Substring(4);
                // A four-character remainder ending in "00" means the day is unknown, so
                // "yyyyMM00" is cut to "yyyyMM" and later formatted as month and year.
                if (rest.Length == 4)
                {
                    if (rest.EndsWith("00"))
                        rest = rest.Substring(0, 2);
                }

                // If every remaining character appears in Strings.DateYYMMdd, the remainder is
                // dropped and only the year is kept; an empty remainder also passes this check and
                // stays empty.
                if (rest.All(c => Strings.DateYYMMdd.Contains(c)))
                    rest = "";
                var text = year + rest;
                // The length picks the precision: 8 or more characters give a full date, 6 or more
                // give month and year, 4 or more give the year. When one parse fails, the next
                // shorter form is tried.
                if(text.Length >= 8)
                    if (DateTime.TryParse(text.Substring(0, 4) + Strings.DateDash + text.Substring(4, 2) + Strings.DateDash + text.Substring(6, 2), CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                        return result.ToString(Strings.DateToString_ddMMyyyy, cultureInfo);
                if (text.Length >= 6)
                    if (DateTime.TryParse(text.Substring(0, 4) + Strings.DateDash + text.Substring(4, 2) + Strings.DateDash + Strings.Date01, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                        return result.ToString(Strings.DateToString_MM_yyyy, cultureInfo);
                if (text.Length >= 4)
                    if (DateTime.TryParse(text.Substring(0, 4) + Strings.DateDash + Strings.Date01 + Strings.DateDash + Strings.Date01, CultureInfo.InvariantCulture, DateTimeStyles.None, out var result))
                        return result.ToString(Strings.DateToString_yyyy, cultureInfo);

            }
            return null;
        }

        #endregion

        #region HasValue

        /// <summary>
        /// False when there is no info object or when Value is null, empty or whitespace.
        /// </summary>
        public bool HasValue
        {
            get
            {
                if (_attributeInfo == null)
                    return false;
                return !String.IsNullOrWhiteSpace(Value);
            }
        }

        #endregion


        #region Statics

        /// <summary>
        /// Missing month and day default to 1, and the DateTime constructor checks the ranges; any
        /// exception, including a bad range, means false.
        /// </summary>
        private static bool TryParseAsDate(String s)
        {
            try
            {
                if (s.Length < 4)
                    return false;

                string dateString = s;
                int year;
                int month = 1;
                int day = 1;
                if (dateString.Length == 8)
                {

                    year = Int32.Parse(dateString.Substring(0, 4), CultureInfo.InvariantCulture);
                    month = Int32.Parse(dateString.Substring(4, 2), CultureInfo.InvariantCulture);
                    day = Int32.Parse(dateString.Substring(6, 2), CultureInfo.InvariantCulture);
                }
                else if (dateString.Length == 6)
                {
                    year = Int32.Parse(dateString.Substring(0, 4), CultureInfo.InvariantCulture);
                    month = Int32.Parse(dateString.Substring(4, 2), CultureInfo.InvariantCulture);
                }
                else if (dateString.Length == 4)
                {
                    year = Int32.Parse(dateString.Substring(0, 4), CultureInfo.InvariantCulture);
                }
                else
                    return false;

                new DateTime(year, month, day);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public static bool IsNationalLanguageAttribute(UInt16 code)
        {
            // Both bounds are inclusive, so five codes qualify.
            return code >= 300 && code <= 304;
        }

        public static bool IsSpatialOrMetaObjectAttribute(UInt16 code)
        {
            // Both bounds are inclusive, so three codes qualify.
            return code >= 400 && code <= 402;
        }

        public bool IsDateTimeAttribute()
        {
            return this.DateAttributes.Contains(Code);
        }

        /// <summary>
        /// A new list is built on every access, so each IsDateTimeAttribute call allocates one.
        /// </summary>
        private List<UInt16> DateAttributes => new List<UInt16>()
        {
            86, 85, 147, 79, 115, 128, 151, 152, 168, 169, 130, 118, 119
        };

        #endregion Statics

        #region Overrides

        public override String ToString()
        {
            return ToString(System.Globalization.CultureInfo.InvariantCulture);
        }

        public String ToString(System.Globalization.CultureInfo culture)
        {
            // Reads _attributeInfo directly, so this needs Exists to be true; the decoded text is
            // appended after the raw value.
            return Code.ToString() + " " + this._attributeInfo.Acronym + " = " + Value + " " + this._attributeInfo.Name + " " + GetValueDecoded(culture);
        }
        #endregion Overrides
    }
}
