/*
 * Holds permit details taken from a CellFactory and turns them into text. The constructor sets the
 * signing flag, the creation date and the product mode. ResolveMode can throw during construction,
 * so a record exists only for a recognised provider kind. ToString joins the fields into one line,
 * SaveTo writes that text to a file, and FormatValue appends a suffix chosen by the signing flag.
 */
using System;
using System.IO;

namespace App
{
    internal sealed class TrackRecord
    {
        /// <summary>
        /// True only when the record was built for ToggleState2.IntegratedUcsx; FormatValue uses it
        /// to pick its suffix.
        /// </summary>
        private bool overwriteSignedPermit;
        private string permitFile;
        private string defaultPermitFileName;
        private System.DateTime permitCreationDate;
        private string licenseType;
        private string productCode;
        private string productMode;
        private byte[] responseData;

        internal TrackRecord(CellFactory cells, ToggleState2 type)
        {
            overwriteSignedPermit = type == ToggleState2.IntegratedUcsx;
            permitCreationDate = cells.UpdateDate;
            productMode = ResolveMode(cells);
        }

        private static string FormatWeek(YearWeek week)
        {
            // Pads the week label on the left to a fixed width with a fill character, both taken
            // from Constants.
            return TextPad.PadLeft(week.ToLabel(), Constants.Get(2488), (char)Constants.Get(2492));
        }

        private static string ResolveMode(CellFactory cells)
        {
            // Three kind names map onto two mode strings and two more are rejected as not
            // supported. Any other value raises an out-of-range error that names it.
            string mode = ProviderKindName.Get(CellFactoryProvider.Get(cells)) ?? "";

            if (TextEquality.Matches(mode, StringTable.Get(180)))
                return StringTable.Get(303);
            if (TextEquality.Matches(mode, StringTable.Get(202)) || TextEquality.Matches(mode, StringTable.Get(230)))
                return StringTable.Get(308);
            if (TextEquality.Matches(mode, StringTable.Get(193)))
                throw NotSupportedError.Create(StringTable.Get(8300));
            if (TextEquality.Matches(mode, StringTable.Get(211)))
                throw NotSupportedError.Create(StringTable.Get(8385));
            throw ExceptionFactory.ArgumentOutOfRange(mode, StringTable.Get(256));
        }

        public override string ToString()
        {
            string[] fields = StringArrayFactory.Create(Constants.Get(2496));
            fields[Constants.Get(2500)] = permitFile;
            fields[Constants.Get(2504)] = defaultPermitFileName;
            // The date is formatted with the invariant culture so the text does not change with
            // the machine's locale.
            fields[Constants.Get(2508)] = DateFormatter.Format(ref permitCreationDate, StringTable.Get(3575), CultureProvider.Invariant());
            fields[Constants.Get(2512)] = licenseType;
            fields[Constants.Get(2516)] = productCode;
            fields[Constants.Get(2520)] = productMode;
            // The response bytes are decoded as UTF-8 text before joining.
            fields[Constants.Get(2524)] = BytesText.From(TextEncodingUtf8.Get(), responseData);
            return FieldJoin.Concat(fields);
        }

        public void SaveTo(string path)
        {
            using (StreamWriter writer = TextFileCreation.CreateText(path))
            {
                // Writes the record's text form and flushes it before the using block disposes the
                // writer.
                WriterText.Write(writer, ObjectText.From(this));

                WriterFlush.Flush(writer);
            }
        }

        public string FormatValue(string value)
        {
            string suffix;

            if (overwriteSignedPermit)
            {
                suffix = StringTable.Get(3215);
            }
            else
            {
                suffix = StringTable.Get(3236);
            }

            return SuffixJoin.Concat(value, suffix);
        }
    }
}
