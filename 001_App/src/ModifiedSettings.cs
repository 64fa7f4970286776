using System.Reflection;

namespace App.Properties
{
    /// <summary>The program's settings that change from build to build.</summary>
    internal sealed class Modified
    {
        private static readonly Modified defaultInstance = new Modified();

        public static Modified Default
        {
            get { return defaultInstance; }
        }

        /// <summary>The version of the program's assembly, as text.</summary>
        public string ApplicationVersion
        {
            get { return typeof(Modified).Assembly.GetName().Version.ToString(); }
        }
    }
}
