using System;
using System.IO;

namespace Lanbezo.Core
{
    /// <summary>
    /// Folders shared by the parts of the program.
    /// </summary>
    public static class AppFolders
    {
        /// <summary>
        /// Data shared by all users of the machine, beside the per-user folder of
        /// AutoUpdater.LicenseSettings.DataFolder.
        /// </summary>
        public static string CommonData
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Zalvedor", "Catenc");
            }
        }
    }
}
