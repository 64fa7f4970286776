/*
 * Picks a text Encoding from an integer code: SelectEncoding returns DefaultEncoding when the code
 * matches one resolved constant, otherwise FallbackEncoding.
 */
using System.Text;
namespace Archive
{
    internal sealed class EncodingSelector
    {
        /// <summary>
        /// Re-resolved on every access; Encoding.GetEncoding throws for a name it does not
        /// recognize.
        /// </summary>
        internal static Encoding FallbackEncoding => Encoding.GetEncoding(TextResolver.GetText(3844));

        internal static Encoding GetEncoding() => SelectEncoding(IntConstantResolver.GetValue(3684));
        internal static Encoding DefaultEncoding => DefaultEncodingSource.Get();

        internal static Encoding SelectEncoding(int code)
        {
            if (code == IntConstantResolver.GetValue(3688))
            {
                return DefaultEncoding;
            }
            return FallbackEncoding;
        }
    }
}
