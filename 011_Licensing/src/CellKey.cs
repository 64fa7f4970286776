/*
 * A comparable key whose bytes sit inline in a fixed eight-byte buffer. Equality and hashing pin
 * that buffer and view its leading bytes as a span, with the span length read from embedded data.
 * The factory methods pass their input to constructors in another part of the struct.
 */
namespace Licensing
{
    public partial struct CellKey : System.IEquatable<CellKey>
    {
        private static System.Int32 reserved;
        private CellKey.KeyBuffer buffer;

        /// <summary>
        /// The layout reserves eight bytes even though only one byte field is declared, and the
        /// address of Value is used as the start of the whole buffer.
        /// </summary>
        [System.Runtime.CompilerServices.UnsafeValueType]
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 8)]
        public struct KeyBuffer
        {
            public System.Byte Value;
        }

        /// <summary>
        /// The length is read from embedded data on every call, so it must not exceed the eight
        /// reserved bytes.
        /// </summary>
        private static unsafe System.Span<System.Byte> CreateSpan(byte* pointer)
        {
            return new System.Span<System.Byte>((void*)pointer, EmbeddedData.ReadInt32(128));
        }

        public static CellKey FromBytes(System.ReadOnlySpan<System.Byte> bytes)
        {
            return new CellKey(bytes);
        }

        public static CellKey FromText(System.ReadOnlySpan<System.Char> text)
        {
            return new CellKey(text);
        }

        internal unsafe bool MatchesBytes(System.ReadOnlySpan<System.Byte> bytes)
        {
            fixed (byte* b = &buffer.Value)
            {
                return System.MemoryExtensions.SequenceEqual<System.Byte>(CreateSpan(b), bytes);
            }
        }

        public override bool Equals(System.Object obj)
        {
            if (obj is CellKey)
            {
                CellKey b = (CellKey)obj;
                return this.Equals(b);
            }

            // Null and objects of any other type compare unequal.
            return false;
        }

        public unsafe bool Equals(CellKey other)
        {
            fixed (byte* b = &buffer.Value)
            {
                System.Span<System.Byte> c = CreateSpan(b);
                System.ReadOnlySpan<System.Byte> c0 = (System.ReadOnlySpan<System.Byte>)c;
                // The other key pins its own buffer inside MatchesBytes, so both buffers stay
                // fixed during the comparison, and the lengths and every byte must match.
                return other.MatchesBytes(c0);
            }
        }

        public override unsafe int GetHashCode()
        {
            fixed (byte* b = &buffer.Value)
            {
                // Reading a big-endian UInt64 needs at least eight bytes in the span, or it
                // throws. Only the first eight bytes feed the hash.
                var d = System.Buffers.Binary.BinaryPrimitives.ReadUInt64BigEndian((System.ReadOnlySpan<System.Byte>)CreateSpan(b));
                return d.GetHashCode();
            }
        }

        public static bool AreEqual(CellKey left, CellKey right)
        {
            return left.Equals(right);
        }

        public static bool AreDifferent(CellKey left, CellKey right)
        {
            return AreEqual(left, right) == false;
        }
    }
}
