/*
 * Formats a label and two integers as three lines of text, each prefixed by a string that
 * TextResolver returns for a numeric id.
 */
using System;
using System.Linq;
using System.Text;

namespace Archive
{
    public sealed class StatusReport
    {
        public int FirstValue;
        public int SecondValue;
        public string Label;

        public override string ToString()
        {
            var builder = new StringBuilder();
            builder
                .Append(TextResolver.GetString(2116) + Label + Environment.NewLine);
            builder
                .Append(TextResolver.GetString(2139) + FirstValue.ToString() + Environment.NewLine);
            builder
                .Append(TextResolver.GetString(2168) + SecondValue.ToString() + Environment.NewLine);
            // Every line ends with Environment.NewLine, so the result also ends with a line break.
            return builder.ToString();
        }

    }
}
