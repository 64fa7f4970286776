namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// Separators, labels and number formats of the text dump.
    /// </summary>
    internal static class Constants
    {
        internal const string Empty = "";
        internal const string Space = " ";
        internal const string Comma = ",";
        internal const string CommaSpace = ", ";
        internal const string Quote = "\"";
        internal const string Zero = "0";
        internal const string SpaceParentheseLeft = " (";
        internal const string ParentheseRight = ")";
        internal const string ParenthesedEmpty = "()";
        internal const string NameFormat = "D10";
        internal const string ProdSubdivFormat = "D5";

        internal const string AttrIndentation = "  ";
        internal const string PtrIndentation = "    ";
        internal const string UKHO_AttrIndentation = "   ";
        internal const string UKHO_PtrIndentation = "      ";
        internal const string SPtrIndentation = "SPTR: ";
        internal const string FPtrIndentation = "FPTR: ";

        internal const string ObjectPointer = "Spatial pointer";
        internal const string FeaturePointer = "Feature pointer";
        internal const string RCNM = "RCNM: ";
        internal const string RCID = ", RCID: ";
        internal const string ORNT = "ORNT: ";
        internal const string USAG = "USAG: ";
        internal const string MASK = "MASK: ";
        internal const string RIND = "RIND: ";
        internal const string COMM = "COMT: ";
        internal const string NAME = "LNAM: ";

        /// <summary>
        /// Depth and height acronyms whose raw value the dump repeats in parentheses.
        /// </summary>
        internal const string Sével = "VALSOU";
        internal const string DrváHlubina = "DRVAL1";
        internal const string Meliorace = "VALDCO";
        internal const string Výška = "HEIGHT";
    }
}
