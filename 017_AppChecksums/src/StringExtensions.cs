namespace App.Checksums
{
    public static class StringExtensions
    {
        /// <summary>
        /// A null string counts as empty.
        /// </summary>
        public static bool IsEmpty(this string value)
        {
            return string.IsNullOrEmpty(value);
        }
    }
}
