/*
 * Frame collection that can look up frames by name, dump all of them, and carry a byte count that
 * can be set only inside the assembly.
 */
namespace Archive {
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;

    public sealed class FrameList : List<Frame> {
        private uint bytesRead;

        public uint BytesRead {
            get {
                return bytesRead;
            }
            internal set {
                bytesRead = value;
            }
        }

        public Frame FindById(string frameId) {
            // Returns the first frame whose Name equals frameId, so duplicates resolve to the
            // earliest one; returns null when none match.
            return this.FirstOrDefault(frame => frame.Name == frameId);
        }

        public override string ToString() {
            StringBuilder builder = new StringBuilder();
                foreach (Frame item in this) {
                    builder.Append(item);
                }
            return builder.ToString();
        }
    }
}
