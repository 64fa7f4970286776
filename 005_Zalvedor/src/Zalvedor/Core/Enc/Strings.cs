namespace Zalvedor.Core.Enc
{
    /// <summary>
    /// Message and format texts of the ENC library.
    /// </summary>
    internal static class Strings
    {
        internal const string ArgErr_ReverseOrientation = "Reverse orientation is not supported for this geometry.";
        internal const string ArgErr_SseCode = "Unknown SSE error code {0}.";
        internal const string Fmt_SseCodeOk = "SSE 00: OK";
        internal const string Fmt_SseCode = "SSE {0:00}";
        internal const string Meaning_NoInformation = "no information";
        internal const string Division = ", ";
        internal const string Except_OperationNotValidWithThisEncodingType = "Operation not valid with this encoding type.";
        internal const string Attribute_ValueIsNot_ValidDateFormat = "Attribute value '{0}' is not a valid date.";
        internal const string DateRegex_yyyyDashMMDashdd = @"^\d{4}-\d{2}-\d{2}$";
        internal const string DateTime_TimeZone = @"^\d{2}:\d{2}:\d{2} [+-]\d{2}:\d{2}$";
        internal const string DateYYMMdd = "yyMMdd";
        internal const string DateDash = "-";
        internal const string Date01 = "01";
        internal const string DateToString_ddMMyyyy = "dd.MM.yyyy";
        internal const string DateToString_MM_yyyy = "MM.yyyy";
        internal const string DateToString_yyyy = "yyyy";
    }
}
