using System;
using System.IO;

namespace App
{
    /// <summary>
    /// The program's name and its folders: the per-user data folder shared with the updater.
    /// </summary>
    internal static class AppDirectories
    {
        public static string ApplicationName
        {
            get { return typeof(AppDirectories).Assembly.GetName().Name; }
        }

        public static string DataFolder
        {
            get { return AutoUpdater.LicenseSettings.DataFolder; }
        }

        public static string CacheFolder
        {
            get { return Path.Combine(DataFolder, "Cache"); }
        }
    }
}
