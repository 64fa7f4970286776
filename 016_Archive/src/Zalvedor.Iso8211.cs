/*
 * Tag record owning a frame list. ToString accepts a null list, but FormatDetails indexes Frames
 * directly. It writes the header in compact or detailed form, renders the tree-index frame found
 * at a stored position, then appends a description of each IniSection frame against that index.
 */
namespace Archive {
    using System;
    using System.Text;

    public sealed class Tag : RecordBase {
        public FrameList Frames;

        public override string ToString() {
            string frames = Frames == null ? string.Empty : Frames.ToString();
            return string.Concat(base.ToString(), frames);
        }

        public override string FormatDetails(bool ignorelabels) {
            StringBuilder builder = new StringBuilder();
            builder.Append(PackedStringReader.ReadString(850) + Environment.NewLine);
            if (ignorelabels) {
                builder.Append(Header.ToCompactString());
            } else {
                builder.Append(Header.ToDetailedString());
            }
            // The frame at this resource-stored position must be a TreeIndex; otherwise the cast
            // gives null and the next line throws.
            TreeIndex index = Frames[ResourceBlob.ReadInt32(216)] as TreeIndex;
            builder.Append(index.Render(ignorelabels));
            builder.Append(PackedStringReader.ReadString(897) + Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(897) + Environment.NewLine);
            builder.Append(Environment.NewLine);
            builder.Append(PackedStringReader.ReadString(902) + Environment.NewLine);
            foreach (Frame item in Frames) {
                // Frames of other types add nothing to the output.
                IniSection section = item as IniSection;
                if (section != null)
                {
                    builder.Append(section.Describe(index));
                }
            }
            return builder.ToString();
        }
    }
}
