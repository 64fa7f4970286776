using Zalvedor.Core.Enc.ProductSpecifications;

namespace Zalvedor.Core.Enc
{
    public partial struct S57Attribute
    {
        /// <summary>
        /// Resolves the raw field through the catalogue; an unknown code gives an attribute whose
        /// Exists is false.
        /// </summary>
        public S57Attribute(IS57AttributeCatalogue catalogue, AttributeField field)
            : this(catalogue?.GetAttributeInfo(field.Code), field.Code, field.Value)
        {
        }

        /// <summary>
        /// Reads the number at the start of a list value and reports the characters used,
        /// including one following ',' or '/' separator, so that "1,12" gives 1 (used 2) and then
        /// 12 (used 2). A position without a digit is used up as one character with code 0.
        /// </summary>
        private static int GetListAttributeCode(System.ReadOnlySpan<char> text, out int used)
        {
            int value = 0, i = 0;
            while (i < text.Length && char.IsDigit(text[i]))
                value = value * 10 + (text[i++] - '0');
            if (i < text.Length && (text[i] == ',' || text[i] == '/' || i == 0))
                ++i;
            used = i;
            return value;
        }
    }
}
