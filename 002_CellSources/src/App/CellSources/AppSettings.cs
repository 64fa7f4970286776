/*
 * Reads and writes three settings through CoreServices.Settings: a data folder, a cache file
 * inside it, and a cache flag. DataPath stores a default folder the first time it finds none.
 */
using System.IO;
using Lanbezo.Core;

namespace App.CellSources {
    internal sealed class AppSettings {
        public static string DataPath {
            get {
                string path = CoreServices.Settings.GetValue("TargetPath");
                if (string.IsNullOrEmpty(path)) {
                    // An empty or missing value is replaced by the default, which is saved back
                    // through the setter. The getter is then read again to return it.
                    DataPath = Path.Combine(AppFolders.CommonData, "Cache");
                    return DataPath;
                }
                return path;
            }
            set {
                CoreServices.Settings.SetValue("TargetPath", value);
            }
        }
        public static string DataFilePath {
            get {
                // This is rebuilt from DataPath on every read, so it follows any change to that
                // setting.
                return Path.Combine(DataPath, "Cache.xml");
            }
        }
        public static bool PersistCache {
            get {
                bool stored;
                // A missing value, or any text that bool.TryParse rejects, gives false.
                if (bool.TryParse(CoreServices.Settings.GetValue("perform_populate_cache"), out stored))
                    return stored;
                else
                    return false;
            }
            set {
                CoreServices.Settings.SetValue("perform_populate_cache", value.ToString());
            }
        }
    }
}
