namespace App.Services
{
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    internal sealed class ServiceStrings
    {
        private static global::System.Resources.ResourceManager resourceMan;
        private static global::System.Globalization.CultureInfo resourceCulture;

        internal ServiceStrings()
        {
        }

        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if ((resourceMan == null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Lanbezo.ComponentPool.Activation.Properties.Resources", typeof(ServiceStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }
        
        internal static string PaysActivationService_InvalidResponseError {
            get {
                return ResourceManager.GetString("PaysActivationService_InvalidResponseError", resourceCulture);
            }
        }
        
        internal static string PaysActivationService_InvalidResponseHelp {
            get {
                return ResourceManager.GetString("PaysActivationService_InvalidResponseHelp", resourceCulture);
            }
        }
        
        internal static string PaysActivationService_InvalidResponseReason {
            get {
                return ResourceManager.GetString("PaysActivationService_InvalidResponseReason", resourceCulture);
            }
        }
        
        internal static string PaysPermitService_PermitError {
            get {
                return ResourceManager.GetString("PaysPermitService_PermitError", resourceCulture);
            }
        }
        
        internal static string PaysPermitService_PermitHelp {
            get {
                return ResourceManager.GetString("PaysPermitService_PermitHelp", resourceCulture);
            }
        }
        
        internal static string PaysPermitService_PermitUpdate {
            get {
                return ResourceManager.GetString("PaysPermitService_PermitUpdate", resourceCulture);
            }
        }
        
        internal static string PaysPermitService_PermitUpdateText {
            get {
                return ResourceManager.GetString("PaysPermitService_PermitUpdateText", resourceCulture);
            }
        }
        
        internal static string PaysVesselService_PositionError {
            get {
                return ResourceManager.GetString("PaysVesselService_PositionError", resourceCulture);
            }
        }
        
        internal static string PaysVesselService_PositionErrorHelp {
            get {
                return ResourceManager.GetString("PaysVesselService_PositionErrorHelp", resourceCulture);
            }
        }
        
        internal static string PaysVesselService_TrackSchemaVersionError {
            get {
                return ResourceManager.GetString("PaysVesselService_TrackSchemaVersionError", resourceCulture);
            }
        }
    }
}
