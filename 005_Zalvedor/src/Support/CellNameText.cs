using System;

namespace Support
{
    /// <summary>
    /// Short identifier text (cell name, data server id, week) kept as a value.
    /// </summary>
    public readonly struct CellNameText : IEquatable<CellNameText>
    {
        private readonly string text;

        private CellNameText(string text) => this.text = text;

        public static CellNameText From(string text) => new CellNameText(text);

        public static string ToText(CellNameText name) => name.text;

        public bool Equals(CellNameText other) => string.Equals(text, other.text, StringComparison.Ordinal);

        public override bool Equals(object obj) => obj is CellNameText other && Equals(other);

        public override int GetHashCode() => text == null ? 0 : StringComparer.Ordinal.GetHashCode(text);

        public override string ToString() => text ?? string.Empty;
    }
}
