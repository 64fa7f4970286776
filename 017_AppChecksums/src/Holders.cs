namespace App.Checksums
{
    internal sealed class EmptyString
    {
        /// <summary>
        /// The starting description, kept when the member has no DescriptionAttribute.
        /// </summary>
        internal static string Text => string.Empty;
    }
}
