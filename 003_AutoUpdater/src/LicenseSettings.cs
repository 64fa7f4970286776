/*
 * Exposes static license and edition values kept as string entries in CoreServices.Settings, plus
 * an application GUID held only in memory. The GUID that callers assign selects EditionName.
 * EditionName in turn names the last folder of DataFolder under the user profile. ApplicationGuid
 * should therefore be set before either is read; until then both fall back to the Android edition.
 */
using Lanbezo.Core;
using System;
using System.IO;

namespace AutoUpdater
{
    /// <summary>
    /// Every value except ApplicationGuid is read and written through CoreServices.Settings
    /// on each access; nothing is cached here.
    /// </summary>
    public sealed class LicenseSettings
    {
        /// <summary>
        /// Null until ApplicationGuid is assigned; only EditionName reads it back.
        /// </summary>
        static string _applicationGuid;

        public static string ProductKey
        {
            get
            {
                string productKey = CoreServices.Settings.GetValue("ProductKey");
                // A missing or empty stored key is replaced by writing the default through the
                // setter, so later reads find it already stored.
                if (string.IsNullOrEmpty(productKey))
                {
                    ProductKey = "DEFAULT-PRODUCT-KEY";
                    return "DEFAULT-PRODUCT-KEY";
                }

                return productKey;
            }

            set
            {
                CoreServices.Settings.SetValue("ProductKey", value);
            }
        }

        public static bool IsTrial
        {
            get
            {
                bool value;
                // Uses the "ShowApplicationName" entry; bool.TryParse accepts true or false in any
                // casing, and anything else, including a missing value, reads as false.
                return (bool.TryParse(CoreServices.Settings.GetValue("ShowApplicationName"), out value)) ? value : false;
            }
            set
            {
                // ToString yields "True" or "False", which the getter parses back.
                CoreServices.Settings.SetValue("ShowApplicationName", value.ToString());
            }
        }

        public static string UserName
        {
            get
            {
                // Unlike ProductKey, no default is substituted when the "CertificateFileName"
                // entry is missing.
                return CoreServices.Settings.GetValue("CertificateFileName");
            }

            set
            {
                CoreServices.Settings.SetValue("CertificateFileName", value);
            }
        }

        public static string CompanyName
        {
            get
            {
                // Stored under the "CertificatePassphrase" entry, with no default applied.
                return CoreServices.Settings.GetValue("CertificatePassphrase");
            }

            set
            {
                CoreServices.Settings.SetValue("CertificatePassphrase", value);
            }
        }

        public static string DataFolder
        {
            get
            {
                // With EditionName "Windows" this gives <user profile>/Zalvedor/Catenc/Windows;
                // the path is only built, never created.
                return System.IO.Path.Combine(
                    System.Environment.GetFolderPath(System.Environment.SpecialFolder.UserProfile),
                    "Zalvedor",
                    "Catenc",
                    EditionName);
            }
        }

        public static string ApplicationGuid
        {
            // A private getter lets outside code assign the GUID while only this class reads it.
            private get
            {
                return _applicationGuid;
            }

            set
            {
                _applicationGuid = value;
            }
        }

        public static string EditionName
        {
            get
            {
                string applicationGuid = ApplicationGuid;
                if (applicationGuid != null)
                {
                    // String switch matching is exact and case-sensitive, so an uppercase or
                    // hyphenated GUID reaches the default below.
                    switch (applicationGuid)
                    {
                        case "94e99b07c95048d4b6c848c0a11f25be":
                            return "Android";
                        case "78f6f9ea45c64ae6876050a6b35a9a6e":
                            return "Windows";
                        case "94bcb7a81a374b1c972b134675ee7930":
                            return "iOS";
                        case "ab44b66a61eb4df19364a64f669ff7ad":
                            return "MacCatalyst";
                        case "042e7f6b9b344d3cbe8340f600928355":
                            return "Tizen";
                        case "ff79e86b193b49168e82c4c37060f219":
                            return "Mac OS";
                        case "3468a67dbbb34736a1f5966adc293df4":
                            return "Xamarin.Forms";
                        case "1039ac7f211440fc84cb8f150e6b81a4":
                            return "UWP";
                        case "49614343b490451b8c7cdac795e08143":
                            return "WPF";
                    }
                }

                // Null and unrecognised GUIDs both end here, giving the same edition as the first
                // case.
                return "Android";
            }
        }
    }
}
