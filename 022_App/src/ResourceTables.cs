namespace App {
    using System;
    using System.IO;
    using System.Reflection;

    /// <summary>
    /// Integers read from a manifest resource that is not in the tree, so the first read throws.
    /// </summary>
    internal sealed class IntegerTable {

        internal static readonly byte[] Data;

        static IntegerTable() {
            if ((Data == null)) {
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(typeof(IntegerTable).FullName);
                Data = ResourceDecoder.DecodeStreamSafe(97L, stream);
            }
        }

        internal static int ReadInt32(int offset) {
            return BitConverter.ToInt32(Data, offset);
        }
    }

    /// <summary>
    /// The same integer table under its other proxy name; the offsets do not overlap.
    /// </summary>
    internal sealed class ConstantTable {
        internal static int ReadInt(int offset) {
            return IntegerTable.ReadInt32(offset);
        }
    }

    /// <summary>
    /// The obfuscator's resource decoder is not in the tree: the resource is read as it stands,
    /// and a missing resource fails here.
    /// </summary>
    internal sealed class ResourceDecoder {
        internal static byte[] DecodeStreamSafe(long key, Stream stream) {
            if (stream == null)
                throw new InvalidOperationException("Embedded resource not found");
            using (var ms = new MemoryStream()) {
                stream.CopyTo(ms);
                return ms.ToArray();
            }
        }
    }
}
