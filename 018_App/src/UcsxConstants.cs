using System;

namespace App
{
    /// <summary>
    /// Names and header layout of an exchange set, as ExchangeSet2 reads them: the catalogue file
    /// that marks ENC_ROOT, the header file beside it with its fixed columns, format codes and
    /// media defaults. The header is not S-63's SERIAL.ENC (its provider column holds a kind name
    /// and its type reads "Base"), so its name, columns, codes and defaults are not in the tree:
    /// those members throw.
    /// </summary>
    internal static class UcsxConstants
    {
        /// <summary>The catalogue file that marks an ENC_ROOT folder.</summary>
        internal const string enc_root_catalog = "CATALOG.031";

        /// <summary>Header text of an update; a base reads "Base".</summary>
        internal const string update = "Update";

        /// <summary>Dates of the header are written like permit dates.</summary>
        internal const string permit_date_format = Zalvedor.Core.Const.DateTime.Format_yyyyMMdd;

        internal const string unknown_provider = "Unknown provider in the exchange set header.";
        internal const string unknown_base_or_update = "The exchange set header is neither a base nor an update.";
        internal const string unknown_format_version = "Unknown format version in the exchange set header.";

        internal static string aio_header_file => throw new NotSupportedException("UcsxConstants.aio_header_file: not in the tree");
        internal static string header_file => throw new NotSupportedException("UcsxConstants.header_file: not in the tree");
        internal static string format_code_first => throw new NotSupportedException("UcsxConstants.format_code_first: not in the tree");
        internal static string format_version_first => throw new NotSupportedException("UcsxConstants.format_version_first: not in the tree");
        internal static string format_code_second => throw new NotSupportedException("UcsxConstants.format_code_second: not in the tree");
        internal static string format_version_second => throw new NotSupportedException("UcsxConstants.format_version_second: not in the tree");
        internal static string exchange_set_number_pattern => throw new NotSupportedException("UcsxConstants.exchange_set_number_pattern: not in the tree");

        internal static int provider_start => throw new NotSupportedException("UcsxConstants.provider_start: not in the tree");
        internal static int provider_length => throw new NotSupportedException("UcsxConstants.provider_length: not in the tree");
        internal static int date_start => throw new NotSupportedException("UcsxConstants.date_start: not in the tree");
        /// <summary>The date is read exactly in the permit date format.</summary>
        internal static int date_length => permit_date_format.Length;
        internal static int week_start => throw new NotSupportedException("UcsxConstants.week_start: not in the tree");
        internal static int week_length => throw new NotSupportedException("UcsxConstants.week_length: not in the tree");
        internal static int base_or_update_start => throw new NotSupportedException("UcsxConstants.base_or_update_start: not in the tree");
        internal static int base_or_update_length => throw new NotSupportedException("UcsxConstants.base_or_update_length: not in the tree");
        internal static int format_version_start => throw new NotSupportedException("UcsxConstants.format_version_start: not in the tree");
        internal static int format_version_length => throw new NotSupportedException("UcsxConstants.format_version_length: not in the tree");
        internal static int exchange_set_number_min_length => throw new NotSupportedException("UcsxConstants.exchange_set_number_min_length: not in the tree");
        internal static int exchange_set_number_start => throw new NotSupportedException("UcsxConstants.exchange_set_number_start: not in the tree");
        internal static int exchange_set_number_length => throw new NotSupportedException("UcsxConstants.exchange_set_number_length: not in the tree");
        internal static int update_media_number => throw new NotSupportedException("UcsxConstants.update_media_number: not in the tree");
        internal static int default_media_number => throw new NotSupportedException("UcsxConstants.default_media_number: not in the tree");
        internal static int media_number_min_length => throw new NotSupportedException("UcsxConstants.media_number_min_length: not in the tree");
        internal static int media_number_start => throw new NotSupportedException("UcsxConstants.media_number_start: not in the tree");
        internal static int media_number_length => throw new NotSupportedException("UcsxConstants.media_number_length: not in the tree");
        internal static int update_media_count => throw new NotSupportedException("UcsxConstants.update_media_count: not in the tree");
        internal static int default_media_count => throw new NotSupportedException("UcsxConstants.default_media_count: not in the tree");
        internal static int media_count_min_length => throw new NotSupportedException("UcsxConstants.media_count_min_length: not in the tree");
        internal static int media_count_start => throw new NotSupportedException("UcsxConstants.media_count_start: not in the tree");
        internal static int media_count_length => throw new NotSupportedException("UcsxConstants.media_count_length: not in the tree");
    }
}
