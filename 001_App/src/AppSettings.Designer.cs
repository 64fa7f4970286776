using System;
using System.Globalization;
using System.IO;
using System.Windows.Media;

namespace App {
    internal sealed class AppSettings {
        internal static int SchemaVersion;
        internal static int RevisionNumber;
        internal static int ErrorCount;

        internal static readonly Color HeaderColor = Color.FromArgb((byte)EmbeddedDataReader.ReadInt32(164), (byte)EmbeddedDataReader.ReadInt32(168), (byte)EmbeddedDataReader.ReadInt32(172), (byte)EmbeddedDataReader.ReadInt32(176));
        internal static readonly Color BorderColor = Color.FromArgb((byte)EmbeddedDataReader.ReadInt32(180), (byte)EmbeddedDataReader.ReadInt32(184), (byte)EmbeddedDataReader.ReadInt32(188), (byte)EmbeddedDataReader.ReadInt32(192));
        internal static readonly Color HighlightColor = Color.FromArgb((byte)EmbeddedDataReader.ReadInt32(196), (byte)EmbeddedDataReader.ReadInt32(200), (byte)EmbeddedDataReader.ReadInt32(204), (byte)EmbeddedDataReader.ReadInt32(208));

        public static string StoragePath {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(32));
                if (string.IsNullOrEmpty(text)) {
                    StoragePath = Path.Combine(AppState.DataDirectory, StringTable.ReadString(47), StringTable.ReadString(54));
                    return StoragePath;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(32), value);
            }
        }
        public static string ExportPath {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(71));
                if (string.IsNullOrEmpty(text)) {
                    ExportPath = string.Empty;
                    return string.Empty;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(71), value);
            }
        }
        public static string ApiEndpoint {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(114));
                if (string.IsNullOrEmpty(text)) {
                    ApiEndpoint = string.Empty;
                    return string.Empty;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(114), value);
            }
        }
        public static string ServerUrl {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(157));
                if (string.IsNullOrEmpty(text)) {
                    ServerUrl = Path.Combine(AppState.DataDirectory, StringTable.ReadString(214));
                    return ServerUrl;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(157), value);
            }
        }
        public static string LogFilePath {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(241));
                if (string.IsNullOrEmpty(text)) {
                    LogFilePath = Path.Combine(AppState.DataDirectory, StringTable.ReadString(298));
                    return LogFilePath;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(241), value);
            }
        }
        public static string ExportFolder {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(325));
                if (string.IsNullOrEmpty(text)) {
                    ExportFolder = Path.Combine(AppState.DataDirectory, StringTable.ReadString(350));
                    return ExportFolder;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(325), value);
            }
        }
        public static DateTime LastSyncTime {
            get {
                DateTime result;
                if (!DateTime.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(357)), CultureInfo.InvariantCulture.DateTimeFormat, (DateTimeStyles)EmbeddedDataReader.ReadInt32(28), out result)) {
                    return DateTime.MinValue;
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(357), value.ToString(StringTable.ReadString(392), CultureInfo.InvariantCulture.DateTimeFormat));
            }
        }
        public static DateTime LastCatalogueCheck {
            get {
                DateTime result;
                if (!DateTime.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(395)), CultureInfo.InvariantCulture.DateTimeFormat, (DateTimeStyles)EmbeddedDataReader.ReadInt32(32), out result)) {
                    return DateTime.MinValue;
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(395), value.ToString(StringTable.ReadString(392), CultureInfo.InvariantCulture.DateTimeFormat));
            }
        }
        public static int DefaultPageSize {
            get {
                return EmbeddedDataReader.ReadInt32(36);
            }
        }
        public static bool IsMainWindowMaximized {
            get {
                bool result;
                if (!bool.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(436)), out result)) {
                    return EmbeddedDataReader.ReadInt32(40) != 0;
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(436), value.ToString());
            }
        }
        public static double MainWindowHeight {
            get {
                double result;
                if (!double.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(459)), (NumberStyles)EmbeddedDataReader.ReadInt32(44), CultureInfo.InvariantCulture, out result)) {
                    return EmbeddedDataReader.ReadDouble(48);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(459), value.ToString(CultureInfo.InvariantCulture));
            }
        }
        public static double MainWindowWidth {
            get {
                double result;
                if (!double.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(466)), (NumberStyles)EmbeddedDataReader.ReadInt32(56), CultureInfo.InvariantCulture, out result)) {
                    return EmbeddedDataReader.ReadDouble(60);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(466), value.ToString(CultureInfo.InvariantCulture));
            }
        }
        public static double MainWindowLeft {
            get {
                double result;
                if (!double.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(475)), (NumberStyles)EmbeddedDataReader.ReadInt32(68), CultureInfo.InvariantCulture, out result)) {
                    return EmbeddedDataReader.ReadDouble(72);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(475), value.ToString(CultureInfo.InvariantCulture));
            }
        }
        public static double MainWindowTop {
            get {
                double result;
                if (!double.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(488)), (NumberStyles)EmbeddedDataReader.ReadInt32(80), CultureInfo.InvariantCulture, out result)) {
                    return EmbeddedDataReader.ReadDouble(84);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(488), value.ToString(CultureInfo.InvariantCulture));
            }
        }
        public static bool ShowChartHoldings {
            get {
                bool result;
                if (!bool.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(499)), out result)) {
                    return EmbeddedDataReader.ReadInt32(92) != 0;
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(499), value.ToString());
            }
        }
        public static bool ShowUserMessages {
            get {
                bool result;
                if (!bool.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(540)), out result)) {
                    return EmbeddedDataReader.ReadInt32(96) != 0;
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(540), value.ToString());
            }
        }
        public static string CatalogueFilesFolder {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(579));
                if (string.IsNullOrEmpty(text)) {
                    CatalogueFilesFolder = string.Empty;
                    return string.Empty;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(579), value);
            }
        }
        public static FeatureShape HighlightBrush {
            get {
                return ShapeXmlConverter.ParseShape(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(606)));
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(606), ShapeXmlConverter.SaveShape(value));
            }
        }
        public static EmptyResult AccentBrush {
            get {
                return ShapeXmlConverter.ParseLabelSet(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(625)));
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(625), ShapeXmlConverter.SaveLabelSet(value));
            }
        }
        public static string StartPortName {
            get {
                return AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(656));
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(656), value);
            }
        }
        public static string EndPortName {
            get {
                return AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(683));
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(683), value);
            }
        }
        public static int MaxItems {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(706)), out result)) {
                    return EmbeddedDataReader.ReadInt32(100);
                }
                return result;
            }
        }
        public static int DownloadWindowWidth {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(735)), out result)) {
                    return EmbeddedDataReader.ReadInt32(104);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(735), value.ToString());
            }
        }
        public static int DownloadGridHeight {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(770)), out result)) {
                    return EmbeddedDataReader.ReadInt32(108);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(770), value.ToString());
            }
        }
        public static int LogWindowWidth {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(813)), out result)) {
                    return EmbeddedDataReader.ReadInt32(112);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(813), value.ToString());
            }
        }
        public static int NameColWidthDownload {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(846)), out result)) {
                    return EmbeddedDataReader.ReadInt32(116);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(846), value.ToString());
            }
        }
        public static int TitleColWidthDownload {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(895)), out result)) {
                    return EmbeddedDataReader.ReadInt32(120);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(895), value.ToString());
            }
        }
        public static int SizeColWidthDownload {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(946)), out result)) {
                    return EmbeddedDataReader.ReadInt32(124);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(946), value.ToString());
            }
        }
        public static int HeldColWidthDownload {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(995)), out result)) {
                    return EmbeddedDataReader.ReadInt32(128);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(995), value.ToString());
            }
        }
        public static int AvailableColWidthDownload {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1044)), out result)) {
                    return EmbeddedDataReader.ReadInt32(132);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1044), value.ToString());
            }
        }
        public static int LicensedColWidthDownload {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1103)), out result)) {
                    return EmbeddedDataReader.ReadInt32(136);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1103), value.ToString());
            }
        }
        public static int NameColWidthAll {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1160)), out result)) {
                    return EmbeddedDataReader.ReadInt32(140);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1160), value.ToString());
            }
        }
        public static int TitleColWidthAll {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1209)), out result)) {
                    return EmbeddedDataReader.ReadInt32(144);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1209), value.ToString());
            }
        }
        public static int SizeColWidthAll {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1260)), out result)) {
                    return EmbeddedDataReader.ReadInt32(148);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1260), value.ToString());
            }
        }
        public static int HeldColWidthAll {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1309)), out result)) {
                    return EmbeddedDataReader.ReadInt32(152);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1309), value.ToString());
            }
        }
        public static int AvailableColWidthAll {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1358)), out result)) {
                    return EmbeddedDataReader.ReadInt32(156);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1358), value.ToString());
            }
        }
        public static int LicensedColWidthAll {
            get {
                int result;
                if (!int.TryParse(AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1417)), out result)) {
                    return EmbeddedDataReader.ReadInt32(160);
                }
                return result;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1417), value.ToString());
            }
        }
        public static string DocumentStoreFile {
            get {
                return Path.Combine(AppState.DataDirectory, StringTable.ReadString(1474));
            }
        }
        public static string BackupFolder {
            get {
                return Path.Combine(AppState.DataDirectory, StringTable.ReadString(1499));
            }
        }
        public static string TempFolder {
            get {
                string text = AppInfo.SettingsStore.LoadSetting(StringTable.ReadString(1526));
                if (string.IsNullOrEmpty(text)) {
                    TempFolder = Path.Combine(AppState.DataDirectory, StringTable.ReadString(1565));
                    return TempFolder;
                }
                return text;
            }
            set {
                AppInfo.SettingsStore.SaveSetting(StringTable.ReadString(1526), value);
            }
        }
        private static void ClearSetting(string key) {
            SettingsStore store = new SettingsStore();
            store.SaveSetting(key, "");
        }
        public static void ResetAllSettings() {
            ClearSetting(StringTable.ReadString(71));
            ClearSetting(StringTable.ReadString(114));
            ClearSetting(StringTable.ReadString(357));
            ClearSetting(StringTable.ReadString(395));
            ClearSetting(StringTable.ReadString(436));
            ClearSetting(StringTable.ReadString(459));
            ClearSetting(StringTable.ReadString(466));
            ClearSetting(StringTable.ReadString(475));
            ClearSetting(StringTable.ReadString(488));
            ClearSetting(StringTable.ReadString(499));
            ClearSetting(StringTable.ReadString(579));
            ClearSetting(StringTable.ReadString(606));
            ClearSetting(StringTable.ReadString(625));
            ClearSetting(StringTable.ReadString(656));
            ClearSetting(StringTable.ReadString(683));
            ClearSetting(StringTable.ReadString(706));
            ClearSetting(StringTable.ReadString(735));
            ClearSetting(StringTable.ReadString(770));
            ClearSetting(StringTable.ReadString(813));
            ClearSetting(StringTable.ReadString(540));
            ClearSetting(StringTable.ReadString(846));
            ClearSetting(StringTable.ReadString(895));
            ClearSetting(StringTable.ReadString(946));
            ClearSetting(StringTable.ReadString(995));
            ClearSetting(StringTable.ReadString(1044));
            ClearSetting(StringTable.ReadString(1103));
            ClearSetting(StringTable.ReadString(1160));
            ClearSetting(StringTable.ReadString(1209));
            ClearSetting(StringTable.ReadString(1260));
            ClearSetting(StringTable.ReadString(1309));
            ClearSetting(StringTable.ReadString(1358));
            ClearSetting(StringTable.ReadString(1417));
        }
    }
}
