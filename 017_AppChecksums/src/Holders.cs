namespace App.Checksums
{
    internal sealed class Holder19
    {
        /// <summary>
        /// The starting description, kept when the member has no DescriptionAttribute.
        /// </summary>
        internal static string Text => string.Empty;
    }
}
