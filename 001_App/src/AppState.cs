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

        /// <summary>The feed catalogue's name: its value is nowhere in the tree.</summary>
        public static string CatalogueName
        {
            get { throw new NotSupportedException("AppState.CatalogueName: not in the tree"); }
        }

        /// <summary>The chart service's environment: its value is nowhere in the tree.</summary>
        public static string UcsEnvironment
        {
            get { throw new NotSupportedException("AppState.UcsEnvironment: not in the tree"); }
        }

        /// <summary>The licensed product the catalogues are chosen by, as the activation gives it.</summary>
        public static string ActiveProduct
        {
            get { return AppInfo.Current.Product; }
        }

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
