/*
 * Static properties read and write string settings through CoreServices.Settings, each keyed by a
 * StringTable entry so a property's getter and setter use the same key. Missing or empty text
 * reads back as an empty string. The numeric property falls back to an embedded resource value
 * when the stored text does not parse.
 */
using Lanbezo.Core;

namespace App.Services
{
    internal sealed class AppSettings
    {
        public static string PrimaryEndpoint
        {
            get
            {
                string value = CoreServices.Settings.GetValue(StringTable.Get(123));
                if (!string.IsNullOrEmpty(value))
                    return value;
                // An empty or unset primary endpoint calls this property's own setter with an
                // empty string before returning it.
                PrimaryEndpoint = "";
                return "";
            }
            set => CoreServices.Settings.SetValue(StringTable.Get(123), value);
        }

        public static string StoredLocation
        {
            get
            {
                string value = CoreServices.Settings.GetValue(StringTable.Get(138));
                // An unset stored location or fix list reads as empty but, unlike the primary
                // endpoint, is not written back.
                if (string.IsNullOrEmpty(value))
                    return string.Empty;
                return value;
            }
            set => CoreServices.Settings.SetValue(StringTable.Get(138), value);
        }

        public static string StoredFixes
        {
            get
            {
                string value = CoreServices.Settings.GetValue(StringTable.Get(169));
                if (string.IsNullOrEmpty(value))
                    return string.Empty;
                return value;
            }
            set => CoreServices.Settings.SetValue(StringTable.Get(169), value);
        }

        public static int LastMessageId
        {
            get
            {
                int value;
                // Missing, empty or non-numeric text such as "abc" fails TryParse, so the value
                // from EmbeddedResourceReader.ReadInt32(60) is returned and is not stored back.
                if (!int.TryParse(CoreServices.Settings.GetValue(StringTable.Get(192)), out value))
                    return EmbeddedResourceReader.ReadInt32(60);
                return value;
            }
            // Stored as plain decimal text, e.g. 42 becomes "42", which the getter's TryParse
            // reads back.
            set => CoreServices.Settings.SetValue(StringTable.Get(192), value.ToString());
        }
    }
}
