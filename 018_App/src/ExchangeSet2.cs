/*
 * Finds an exchange set's catalogue folder, reads the first line of a header file in the folder
 * above it, and cuts that line at fixed offsets into provider, date, week, base/update flag,
 * format version, set number and media numbers. The constructor order is required: EncRootPath
 * must exist before CheckAIO and ReadHeader, IsAIO before ReadHeader and GetProvider, _header
 * before every parser, and IsBase before GetMediaNumber and GetMediaCount. A missing root, an
 * unreadable header or a bad mandatory field throws out of the constructor.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace App
{
    public sealed class ExchangeSet2
    {
        /// <summary>
        /// First line of the header file; every Get method slices it at positions taken from
        /// UcsxConstants.
        /// </summary>
        private readonly string _header;

        public ExchangeSet2(string encRootPath)
        {
            EncRootPath = FindEncRootPath(encRootPath);
            IsAIO = CheckAIO();
            _header = ReadHeader();
            Date = GetDate();
            WeekNumber = GetWeekNumber();
            Provider = GetProvider();
            IsBase = IsThisTheBase();
            FormatVersion = GetFormatVersion();
            ExchangeSetNumber = GetExchangeSetNumber();
            MediaNumber = GetMediaNumber();
            MediaCount = GetMediaCount();
            // Holds the same text IsThisTheBase accepted, so it matches the header's own field.
            BaseOrUpdate = IsBase ? "Base" : UcsxConstants.update;
        }

        public Guid Provider { get; private set; }

        public DateTime Date { get; private set; }

        public YearWeek WeekNumber { get; set; }

        public string EncRootPath { get; private set; }

        public bool IsBase { get; private set; }

        public string BaseOrUpdate { get; private set; }

        public string FormatVersion { get; set; }

        public string ExchangeSetNumber { get; set; }

        public int MediaNumber { get; set; }

        public int MediaCount { get; set; }

        public bool IsAIO { get; private set; }

        /// <summary>
        /// FormatVersion read as major.minor.
        /// </summary>
        public global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetVersion Version
        {
            get
            {
                // A value such as "3.1" gives major 3, minor 1; "3" gives minor 0; a non-numeric
                // part makes int.Parse throw. FormatVersion has a public setter, so this reflects
                // any later assignment.
                var parts = FormatVersion.Split('.');
                return new global::Zalvedor.Nautical.Ucsx.ExchangeSet.ExchangeSetVersion(int.Parse(parts[0], CultureInfo.InvariantCulture), parts.Length > 1 ? int.Parse(parts[1], CultureInfo.InvariantCulture) : 0);
            }
        }

        /// <summary>
        /// Checks the given folder's own files first, then each direct subfolder in GetDirectories
        /// order, returning the first that holds the catalogue file; deeper folders are never
        /// searched.
        /// </summary>
        private string FindEncRootPath(string xendittempPath)
        {
            var directoryInfo = new DirectoryInfo(xendittempPath);
            var files = directoryInfo.GetFiles();
            if (files.Any(x => x.Name == UcsxConstants.enc_root_catalog))
                return xendittempPath;
            var directories = directoryInfo.GetDirectories();
            for (var i = 0; i < directories.Length; i++)
            {
                var directoryInfo2 = directories[i];
                var files2 = directoryInfo2.GetFiles();
                if (files2.Any(x => x.Name == UcsxConstants.enc_root_catalog))
                {
                    return directoryInfo2.FullName;
                }
            }
            throw new Exception(string.Format("Could not find ENC_ROOT in Exchange Set at '{0}'", xendittempPath));
        }

        private bool CheckAIO()
        {
            // Header files sit in the parent of the catalogue folder, so the presence of the AIO
            // header there decides the layout.
            return File.Exists(Path.Combine(new DirectoryInfo(EncRootPath).Parent.FullName, UcsxConstants.aio_header_file));
        }

        private string ReadHeader()
        {
            // Any failure here, including a missing file or an empty first line, is rethrown with
            // the root path and the original exception kept as inner exception.
            try
            {
                if (IsAIO)
                {
                    string file = Path.Combine(new DirectoryInfo(EncRootPath).Parent.FullName, UcsxConstants.aio_header_file);
                    if (!File.Exists(file))
                        throw new Exception("Value not set");
                    return ReadFirstLine(file);
                }
                else
                {
                    string file = Path.Combine(new DirectoryInfo(EncRootPath).Parent.FullName, UcsxConstants.header_file);
                    if (!File.Exists(file))
                        throw new Exception("Value not set");
                    return ReadFirstLine(file);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Could not find 'Provider' in ENC_ROOT Catalog, '{0}'", EncRootPath), ex);
            }
        }

        /// <summary>
        /// Only the first line is read; a null or empty line throws, which ReadHeader then wraps.
        /// </summary>
        private string ReadFirstLine(string file)
        {
            using (var streamReader = new StreamReader(File.OpenRead(file)))
            {
                var text = streamReader.ReadLine();
                if (string.IsNullOrEmpty(text))
                {
                    throw new ArgumentNullException(_header, UcsxConstants.unknown_provider);
                }
                return text;
            }
        }

        private Guid GetProvider()
        {
            // AIO sets take a fixed provider id instead of reading the provider field from the
            // header.
            if (IsAIO)
            {
                return KnownFormats.QuinaryId;
            }
            return KnownFormats.ParseLegacyKind(_header.Substring(UcsxConstants.provider_start, UcsxConstants.provider_length));
        }

        private DateTime GetDate()
        {
            // ParseExact needs the slice to match the permit date format exactly, otherwise it
            // throws FormatException.
            return DateTime.ParseExact(_header.Substring(UcsxConstants.date_start, UcsxConstants.date_length),
                                       UcsxConstants.permit_date_format, CultureInfo.InvariantCulture);
        }

        private YearWeek GetWeekNumber()
        {
            // The week slice is trimmed before YearWeek.Parse, which is given '-' as the
            // separator.
            return YearWeek.Parse(_header.Substring(UcsxConstants.week_start, UcsxConstants.week_length).Trim(), '-');
        }

        private bool IsThisTheBase()
        {
            // Only "Base" or the update text is accepted after trimming; anything else throws.
            var value = _header.Substring(UcsxConstants.base_or_update_start, UcsxConstants.base_or_update_length).Trim();
            if (value == "Base")
                return true;
            if (value == UcsxConstants.update)
                return false;
            throw new Exception(UcsxConstants.unknown_base_or_update);
        }

        private string GetFormatVersion()
        {
            // Only two format codes are recognised, each mapped to its version string; any other
            // code throws.
            var code = _header.Substring(UcsxConstants.format_version_start, UcsxConstants.format_version_length);
            if (code == UcsxConstants.format_code_first)
                return UcsxConstants.format_version_first;
            if (code == UcsxConstants.format_code_second)
                return UcsxConstants.format_version_second;
            throw new Exception(UcsxConstants.unknown_format_version);
        }

        private string GetExchangeSetNumber()
        {
            // The header must be strictly longer than the minimum; the pattern is tested against
            // the whole header, not just the sliced number, and null is returned when either check
            // fails.
            if (_header.Length > UcsxConstants.exchange_set_number_min_length)
            {
                var number = _header.Substring(UcsxConstants.exchange_set_number_start, UcsxConstants.exchange_set_number_length);
                if (Regex.Match(_header, UcsxConstants.exchange_set_number_pattern).Success)
                    return number;
            }
            return null;
        }

        private int GetMediaNumber()
        {
            // Update sets always get a fixed media number; a base header too short for the field
            // gets the default.
            if (!IsBase)
            {
                return UcsxConstants.update_media_number;
            }
            if (_header.Length < UcsxConstants.media_number_min_length)
            {
                return UcsxConstants.default_media_number;
            }
            // int.Parse here uses the current culture and throws on non-digit text.
            return int.Parse(_header.Substring(UcsxConstants.media_number_start, UcsxConstants.media_number_length));
        }

        private int GetMediaCount()
        {
            // Same rule as GetMediaNumber: a fixed count for updates, a default for short base
            // headers, else the parsed field.
            if (!IsBase)
            {
                return UcsxConstants.update_media_count;
            }
            if (_header.Length < UcsxConstants.media_count_min_length)
            {
                return UcsxConstants.default_media_count;
            }
            return int.Parse(_header.Substring(UcsxConstants.media_count_start, UcsxConstants.media_count_length));
        }
    }
}
