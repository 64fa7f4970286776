/*
 * Saves and loads string settings in a registry location opened from a string-table entry and the
 * resource assembly. The updater's key-value interface forwards to the same two methods, so both
 * share one store.
 */
namespace App {

    using System.ComponentModel.Composition;
    
    [Export(typeof(ISettingsProvider))]
    internal sealed class SettingsStore : ISettingsProvider, AutoUpdater.IKeyValueStore {
        
        public SettingsStore() {
        }
        
        public void SaveSetting(string key, string value) {
            RegistryValueWriter.Write(TextAndRegistry.Open(StringTable.ReadString(7834), AppState.ResourceAssembly), key, value);
        }
        
        void AutoUpdater.IKeyValueStore.SetValue(string key, string value) {
            SaveSetting(key, value);
        }

        string AutoUpdater.IKeyValueStore.GetValue(string key) {
            return LoadSetting(key);
        }

        public string LoadSetting(string key) {
            // An empty string is the default passed to the reader for a missing key.
            return StringCaster.CastToString(RegistryValueReader.Read(TextAndRegistry.Open(StringTable.ReadString(7834), AppState.ResourceAssembly), key, ""));
        }
    }
}
