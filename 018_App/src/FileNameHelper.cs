using System.IO;

namespace App
{
    internal static class FileNameHelper
    {
        /// <summary>
        /// The name with every character that a file name may not hold replaced by '_'.
        /// </summary>
        internal static string MakeSafe(string name)
        {
            foreach (char c in Path.GetInvalidFileNameChars())
            {
                name = name.Replace(c, '_');
            }
            return name;
        }
    }
}
