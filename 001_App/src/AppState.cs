using System;
using System.IO;
using System.Reflection;

namespace App
{
    /// <summary>
    /// Process-wide values filled by the Bootstrapper before the shell is made.
    /// </summary>
    internal static class AppState
    {
        public static string Version;

        public static string BaseDirectory;

        public static string DataDirectory;

        public static string CacheFolder;

        public static Assembly ResourceAssembly;

        public static string ClientName;

        public static string CatalogueName;

        public static string UcsEnvironment;

        public static string ActiveProduct;

        public static string FilterKey;

        public static string UserPermit;

        public static string LicenseKey;

        public static string Stakeholder;

        public static string StakeholderDetails;

        internal static void Initialize()
        {
            Assembly assembly = typeof(AppState).Assembly;
            ResourceAssembly = assembly;
            Version = assembly.GetName().Version.ToString();
            BaseDirectory = AppDomain.CurrentDomain.BaseDirectory;
            DataDirectory = AppDirectories.DataFolder;
            CacheFolder = AppDirectories.CacheFolder;
            ClientName = AppDirectories.ApplicationName;
            Directory.CreateDirectory(DataDirectory);
            Directory.CreateDirectory(CacheFolder);
        }
    }
}
