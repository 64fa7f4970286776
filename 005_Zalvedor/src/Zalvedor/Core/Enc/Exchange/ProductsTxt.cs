/*
 * Reads a product list file made of three header lines, giving the date, the version and a
 * full-update flag. Section lines headed [ENC] or [ECS] follow, and each line under a header
 * becomes a ProductsTxtRecord. Records are held in two lists and are also indexed by cell name for
 * TryGetRecord. Enumeration yields the ENC records first and then the ECS records.
 */
using Support;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace Zalvedor.Core.Enc.Exchange
{
    public class ProductsTxt : IEnumerable<ProductsTxtRecord>
    {
        private readonly DateTime _date;
        private readonly Int32 _version;
        private readonly Boolean _isFull;

        private readonly IReadOnlyList<ProductsTxtRecord> _encRecords;
        private readonly IReadOnlyList<ProductsTxtRecord> _ecsRecords;

        private readonly IDictionary<string, ProductsTxtRecord> _dictionarizedRecords;

        public ProductsTxt(DateTime date, Int32 version, Boolean isFull, IReadOnlyList<ProductsTxtRecord> encRecords, IReadOnlyList<ProductsTxtRecord> ecsRecords)
        {
            _date      = date;
            _version   = version;
            _isFull    = isFull;

            _encRecords   = encRecords;
            _ecsRecords   = ecsRecords;

            // ToDictionary throws if two records in either list share a cell name, so Read then
            // fails with InvalidDataException.
            _dictionarizedRecords = EncRecords.Concat(EcsRecords).ToDictionary(x => x.GetCellName());
        }

        public DateTime Date => _date;

        public Int32 Version => _version;

        public Boolean IsFull => _isFull;

        public Boolean TryGetRecord(String cellName, out ProductsTxtRecord rec)
        {
            // A name that isn't exactly 8 characters throws rather than returning false.
            if (cellName.Length != 8) throw new InvalidOperationException("Invalid cell name, must be 8 characters long");
            return _dictionarizedRecords.TryGetValue(cellName, out rec);
        }

        public IReadOnlyList<ProductsTxtRecord> EncRecords => _encRecords;

        public IReadOnlyList<ProductsTxtRecord> EcsRecords => _ecsRecords;

        public static ProductsTxt Read(String path)
        {
            using var fs = File.OpenRead(path);

            return Read(fs);
        }

        public static ProductsTxt Read(Stream s)
        {
            try
            {
                using var rdr = new StreamReader(s, Encoding.ASCII);

                // Characters 6 to 19 of the first line hold a 14-digit timestamp; the first 6
                // characters are skipped.
                var dt = DateTime.ParseExact(rdr.ReadLine().Substring(6, 14), "yyyyMMddHHmmss", CultureInfo.InvariantCulture);
                // The version number starts at column 9 of the second line.
                var vn = SpanParser.ParseInt(rdr.ReadLine().AsSpan(9));
                // IsFull is false only when the third line starts with "Full update: N".
                var fc = !rdr.ReadLine().StartsWith("Full update: N");

                var ecs = new List<ProductsTxtRecord>();
                var enc = new List<ProductsTxtRecord>();
                // Stays null until a section header is seen, so a record line before any header is
                // rejected. Headers may repeat, and each one switches the list that later lines
                // are appended to.
                List<ProductsTxtRecord> target = null;

                String line;
                // Reading stops at the first blank line or at the end of the stream.
                while (!String.IsNullOrWhiteSpace(line = rdr.ReadLine()))
                {
                    if (line.StartsWith("[ENC]"))
                    {
                        target = enc;
                    }
                    else if (line.StartsWith("[ECS]"))
                    {
                        target = ecs;
                    }
                    else
                    {
                        if (target == null) throw new InvalidDataException("File is missing [ENC] or [ECS] identifier");
                        target.Add(ProductsTxtRecord.Parse(line.AsSpan()));
                    }
                }

                return new ProductsTxt(dt, vn, fc, enc, ecs);
            }
            catch (Exception e)
            {
                // Every failure, including I/O errors, short lines and duplicate cell names, is
                // rewrapped with the original kept as the inner exception.
                throw new InvalidDataException("Unable to parse Products.txt from exchange set", e);
            }
        }

        /// <summary>
        /// Order follows the two lists, ENC first and then ECS, not the dictionary.
        /// </summary>
        public IEnumerator<ProductsTxtRecord> GetEnumerator() => EncRecords.Concat(EcsRecords).GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
