namespace Licensing
{
    /// <summary>
    /// The name part of a permit, kept as the text it was read from.
    /// </summary>
    internal readonly struct ServerIdentifier
    {
        private readonly string text;

        private ServerIdentifier(string text)
        {
            this.text = text;
        }

        public static explicit operator ServerIdentifier(System.ReadOnlySpan<System.Char> text) => new ServerIdentifier(new string(text));

        public static explicit operator string(ServerIdentifier identifier) => identifier.text;
    }
}
