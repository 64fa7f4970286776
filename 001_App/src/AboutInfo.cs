namespace App
{
    public sealed partial class AboutViewModel
    {
        /// <summary>
        /// The text of the About view: the versions, the stakeholder, the licence, the lease and the
        /// licence pieces, in that order.
        /// </summary>
        private string GetAboutInfo()
        {
            string info = Title;
            info += "\r\n\r\nFileVersion: " + Lanbezo.App.Resources.FileVersion + "\r\n";
            info += "UCS-X v." + ClientAssembly.UcsxVersion;
            info += GetStakeholderInfo();
            info += GetLicenceInfo();
            info += GetLeasingInfo();
            info += GetLicencePiecesInfo();
            return info;
        }
    }
}
