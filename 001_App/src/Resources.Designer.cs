// Strongly typed resource classes in the form of LocalizedStrings.Designer.cs: each looks its
// strings up in the .resources file named after the class, which is not in the tree.
#pragma warning disable 1591

namespace App.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("App.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string BuildStateBuilding {
            get {
                return ResourceManager.GetString("BuildStateBuilding", resourceCulture);
            }
        }

        internal static string BuildStateBuilt {
            get {
                return ResourceManager.GetString("BuildStateBuilt", resourceCulture);
            }
        }

        internal static string BuildStateDownloading {
            get {
                return ResourceManager.GetString("BuildStateDownloading", resourceCulture);
            }
        }

        internal static string BuildStatePreparing {
            get {
                return ResourceManager.GetString("BuildStatePreparing", resourceCulture);
            }
        }

        internal static string BuildStateStopped {
            get {
                return ResourceManager.GetString("BuildStateStopped", resourceCulture);
            }
        }

        internal static string BuildStateWaiting {
            get {
                return ResourceManager.GetString("BuildStateWaiting", resourceCulture);
            }
        }

        internal static string CatencHomeDefault {
            get {
                return ResourceManager.GetString("CatencHomeDefault", resourceCulture);
            }
        }

        internal static string ChartCacheLog_ImportCancelled {
            get {
                return ResourceManager.GetString("ChartCacheLog_ImportCancelled", resourceCulture);
            }
        }

        internal static string ChartCacheLog_ImportCompletedFormat {
            get {
                return ResourceManager.GetString("ChartCacheLog_ImportCompletedFormat", resourceCulture);
            }
        }

        internal static string ChartCache_ImportDialog_InvalidSource_Description {
            get {
                return ResourceManager.GetString("ChartCache_ImportDialog_InvalidSource_Description", resourceCulture);
            }
        }

        internal static string ChartCache_ImportDialog_InvalidSource_TitleFormat {
            get {
                return ResourceManager.GetString("ChartCache_ImportDialog_InvalidSource_TitleFormat", resourceCulture);
            }
        }

        internal static string ChartCache_ImportDialog_UnknownError_Title {
            get {
                return ResourceManager.GetString("ChartCache_ImportDialog_UnknownError_Title", resourceCulture);
            }
        }

        internal static string ChartCache_ImportDialog_XepUiError_Title {
            get {
                return ResourceManager.GetString("ChartCache_ImportDialog_XepUiError_Title", resourceCulture);
            }
        }

        internal static string ExchangeSetCheckFailed {
            get {
                return ResourceManager.GetString("ExchangeSetCheckFailed", resourceCulture);
            }
        }

        internal static string ImportDialog_ImportLocation_Format {
            get {
                return ResourceManager.GetString("ImportDialog_ImportLocation_Format", resourceCulture);
            }
        }

        internal static string ImportDialog_Import_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Import_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Process_Remaining_LessThanOneSecond_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Process_Remaining_LessThanOneSecond_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Process_Remaining_Minutes_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Process_Remaining_Minutes_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Process_Remaining_PluralSeconds_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Process_Remaining_PluralSeconds_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Process_Remaining_SingularSeconds_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Process_Remaining_SingularSeconds_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Stage_ImportStarting_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Stage_ImportStarting_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Stage_Importing_Format {
            get {
                return ResourceManager.GetString("ImportDialog_Stage_Importing_Format", resourceCulture);
            }
        }

        internal static string ImportDialog_Stage_Indexing_Format {
            get {
                return ResourceManager.GetString("ImportDialog_Stage_Indexing_Format", resourceCulture);
            }
        }

        internal static string ImportDialog_Stage_Preparing_Description {
            get {
                return ResourceManager.GetString("ImportDialog_Stage_Preparing_Description", resourceCulture);
            }
        }

        internal static string ImportDialog_Stage_Scanning_Format {
            get {
                return ResourceManager.GetString("ImportDialog_Stage_Scanning_Format", resourceCulture);
            }
        }

        internal static string MenuAbout {
            get {
                return ResourceManager.GetString("MenuAbout", resourceCulture);
            }
        }

        internal static string MenuTest {
            get {
                return ResourceManager.GetString("MenuTest", resourceCulture);
            }
        }

        internal static string Ports {
            get {
                return ResourceManager.GetString("Ports", resourceCulture);
            }
        }

        internal static string ResetActivationCaption {
            get {
                return ResourceManager.GetString("ResetActivationCaption", resourceCulture);
            }
        }

        internal static string ResetActivationText {
            get {
                return ResourceManager.GetString("ResetActivationText", resourceCulture);
            }
        }

        internal static string UIMessageBrowseSourcePath {
            get {
                return ResourceManager.GetString("UIMessageBrowseSourcePath", resourceCulture);
            }
        }

        internal static string UIMessageInitializeSessionFailed {
            get {
                return ResourceManager.GetString("UIMessageInitializeSessionFailed", resourceCulture);
            }
        }

        internal static string UIMessageInvalidSourcePath {
            get {
                return ResourceManager.GetString("UIMessageInvalidSourcePath", resourceCulture);
            }
        }

        internal static string UIMessageInvalidSourceTitle {
            get {
                return ResourceManager.GetString("UIMessageInvalidSourceTitle", resourceCulture);
            }
        }

    }
}

namespace App {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Strings {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Strings() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("App.Strings", typeof(Strings).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string CatalogueOffline {
            get {
                return ResourceManager.GetString("CatalogueOffline", resourceCulture);
            }
        }

        internal static string CatalogueOutOfDate {
            get {
                return ResourceManager.GetString("CatalogueOutOfDate", resourceCulture);
            }
        }

        internal static string CatalogueUpToDate {
            get {
                return ResourceManager.GetString("CatalogueUpToDate", resourceCulture);
            }
        }

        internal static string DateOfActivation {
            get {
                return ResourceManager.GetString("DateOfActivation", resourceCulture);
            }
        }

        internal static string DateOfExpiration {
            get {
                return ResourceManager.GetString("DateOfExpiration", resourceCulture);
            }
        }

        internal static string DetailsAboutActiveLicencePieces {
            get {
                return ResourceManager.GetString("DetailsAboutActiveLicencePieces", resourceCulture);
            }
        }

        internal static string LeasepieceDateNote {
            get {
                return ResourceManager.GetString("LeasepieceDateNote", resourceCulture);
            }
        }

        internal static string LicenceMaintenanceWillExpireAt {
            get {
                return ResourceManager.GetString("LicenceMaintenanceWillExpireAt", resourceCulture);
            }
        }

        internal static string LicenceWillExpireAt {
            get {
                return ResourceManager.GetString("LicenceWillExpireAt", resourceCulture);
            }
        }

        internal static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }

        internal static string NeverChecked {
            get {
                return ResourceManager.GetString("NeverChecked", resourceCulture);
            }
        }

        internal static string NeverUpdated {
            get {
                return ResourceManager.GetString("NeverUpdated", resourceCulture);
            }
        }

        internal static string OutOfDate {
            get {
                return ResourceManager.GetString("OutOfDate", resourceCulture);
            }
        }

        internal static string PercentSuffix {
            get {
                return ResourceManager.GetString("PercentSuffix", resourceCulture);
            }
        }

        internal static string PermitExpiryDate {
            get {
                return ResourceManager.GetString("PermitExpiryDate", resourceCulture);
            }
        }

        internal static string ThousandSuffix {
            get {
                return ResourceManager.GetString("ThousandSuffix", resourceCulture);
            }
        }

    }
}

namespace Lanbezo.Core.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Lanbezo.Core.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string errDetailsText {
            get {
                return ResourceManager.GetString("errDetailsText", resourceCulture);
            }
        }

        internal static string kkChecksumMismatch {
            get {
                return ResourceManager.GetString("kkChecksumMismatch", resourceCulture);
            }
        }

        internal static string kkForceUpdate {
            get {
                return ResourceManager.GetString("kkForceUpdate", resourceCulture);
            }
        }

        internal static string kkUpdateAvailable {
            get {
                return ResourceManager.GetString("kkUpdateAvailable", resourceCulture);
            }
        }

        internal static string kkUpdateAvailableMegabytes {
            get {
                return ResourceManager.GetString("kkUpdateAvailableMegabytes", resourceCulture);
            }
        }

        internal static string kkUpdateDownloadFailed {
            get {
                return ResourceManager.GetString("kkUpdateDownloadFailed", resourceCulture);
            }
        }

        internal static string kkUpdatePending {
            get {
                return ResourceManager.GetString("kkUpdatePending", resourceCulture);
            }
        }

    }
}

namespace Lanbezo.App {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Lanbezo.App.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string FileVersion {
            get {
                return ResourceManager.GetString("FileVersion", resourceCulture);
            }
        }

    }
}

namespace Catenc.Properties {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "16.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class Resources {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        internal Resources() {
        }

        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Catenc.Properties.Resources", typeof(Resources).Assembly);
                }
                return resourceMan;
            }
        }

        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        internal static string ActivationSending {
            get {
                return ResourceManager.GetString("ActivationSending", resourceCulture);
            }
        }

        internal static string Ports {
            get {
                return ResourceManager.GetString("Ports", resourceCulture);
            }
        }

        internal static string ThisConfigurationRequiresTheFollowingEncFiles {
            get {
                return ResourceManager.GetString("ThisConfigurationRequiresTheFollowingEncFiles", resourceCulture);
            }
        }

        internal static string ActivationServerUrl {
            get {
                return ResourceManager.GetString("ActivationServerUrl", resourceCulture);
            }
        }

        internal static string RequestSending {
            get {
                return ResourceManager.GetString("RequestSending", resourceCulture);
            }
        }

    }
}
