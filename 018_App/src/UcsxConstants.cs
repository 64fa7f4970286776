using System;

namespace App
{
    /// <summary>
    /// Names and header layout of an exchange set (read by ExchangeSet2). The file names, field
    /// positions, format codes and media defaults are not in the tree and their names do not give
    /// them. Rather than invent them, they are read through this assembly's hidden tables, at
    /// slots past the last one the first commit uses (the real slots are unknown), so
    /// ExchangeSet2 fails at its first read of one.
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

        internal static string aio_header_file => StringTable.Get(12888);
        internal static string header_file => StringTable.Get(12904);
        internal static string format_code_first => StringTable.Get(12920);
        internal static string format_version_first => StringTable.Get(12936);
        internal static string format_code_second => StringTable.Get(12952);
        internal static string format_version_second => StringTable.Get(12968);
        internal static string exchange_set_number_pattern => StringTable.Get(12984);

        internal static int provider_start => Constants.Get(6464);
        internal static int provider_length => Constants.Get(6468);
        internal static int date_start => Constants.Get(6472);
        internal static int date_length => Constants.Get(6476);
        internal static int week_start => Constants.Get(6480);
        internal static int week_length => Constants.Get(6484);
        internal static int base_or_update_start => Constants.Get(6488);
        internal static int base_or_update_length => Constants.Get(6492);
        internal static int format_version_start => Constants.Get(6496);
        internal static int format_version_length => Constants.Get(6500);
        internal static int exchange_set_number_min_length => Constants.Get(6504);
        internal static int exchange_set_number_start => Constants.Get(6508);
        internal static int exchange_set_number_length => Constants.Get(6512);
        internal static int update_media_number => Constants.Get(6516);
        internal static int default_media_number => Constants.Get(6520);
        internal static int media_number_min_length => Constants.Get(6524);
        internal static int media_number_start => Constants.Get(6528);
        internal static int media_number_length => Constants.Get(6532);
        internal static int update_media_count => Constants.Get(6536);
        internal static int default_media_count => Constants.Get(6540);
        internal static int media_count_min_length => Constants.Get(6544);
        internal static int media_count_start => Constants.Get(6548);
        internal static int media_count_length => Constants.Get(6552);
    }
}
