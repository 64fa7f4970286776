/*
 * Carries a caption and two integers as public fields and formats them as three labelled lines,
 * each label read from PackedStringReader.
 */
using System;
using System.Text;

namespace Archive
{
    public sealed class RecordHeader
    {
        public Int32 PrimaryValue;

        public Int32 SecondaryValue;

        public String Caption;
        public RecordHeader() { ; }
        public override String ToString()
        {
            var sb = new StringBuilder();

            // A null Caption is written as empty text, since String.Concat skips null arguments.
            sb.Append(String.Concat(PackedStringReader.ReadString(2492), Caption, Environment.NewLine));
            sb.Append(String.Concat(PackedStringReader.ReadString(2515), PrimaryValue.ToString(), Environment.NewLine));
            sb.Append(String.Concat(PackedStringReader.ReadString(2544), SecondaryValue.ToString(), Environment.NewLine));

            return sb.ToString();
        }
    }
}
