/*
 * Represents a four-character ISO 8211 field tag as a single big-endian uint, so tags compare and
 * hash as integers. Tags can be built from a raw byte span or from a string, including through an
 * implicit conversion, which is how the predefined tag constants are created. Equality, hashing
 * and the uint conversion all use the packed value. ToString unpacks the bytes back into
 * characters.
 */
using System;

namespace Zalvedor.Core.Enc.Iso8211
{

    public struct Tag : IEquatable<Tag>
    {
        private uint val;

        /// <summary>
        /// Reads the first four bytes as a big-endian value. BinaryPrimitives throws if the span
        /// holds fewer than four bytes.
        /// </summary>
        public Tag(ReadOnlySpan<byte> s) : this()
        {
            val = System.Buffers.Binary.BinaryPrimitives.ReadUInt32BigEndian(s);
        }

        /// <summary>
        /// Each character is cut down to its low byte and shifted in from the right. For example,
        /// "0001" packs to 0x30303031. A string longer than four characters keeps only its last
        /// four, because earlier bytes are shifted out of the uint. A shorter string leaves the
        /// high bytes zero.
        /// </summary>
        public Tag(string s) : this()
        {
            val = 0;
            foreach (var v in s)
            {
                val <<= 8;
                val |= (byte)v;
            }
        }

        public static readonly Tag ZeroZeroZeroOne = "0001";
        public static readonly Tag DSID = "DSID";
        public static readonly Tag DSSI = "DSSI";
        public static readonly Tag DSPM = "DSPM";
        public static readonly Tag VRID = "VRID";
        public static readonly Tag RCNM = "RCNM";
        public static readonly Tag RCID = "RCID";
        public static readonly Tag RVER = "RVER";
        public static readonly Tag RUIN = "RUIN";
        public static readonly Tag FRID = "FRID";
        public static readonly Tag FOID = "FOID";
        public static readonly Tag AGEN = "AGEN";
        public static readonly Tag FIDN = "FIDN";
        public static readonly Tag FIDS = "FIDS";
        public static readonly Tag VRPC = "VRPC";
        public static readonly Tag VPUI = "VPUI";
        public static readonly Tag VPIX = "VPIX";
        public static readonly Tag NVPT = "NVPT";
        public static readonly Tag VRPT = "VRPT";
        public static readonly Tag TOPI = "TOPI";
        public static readonly Tag ATTF = "ATTF";
        public static readonly Tag ATTL = "ATTL";
        public static readonly Tag ATVL = "ATVL";
        public static readonly Tag ATTV = "ATTV";
        public static readonly Tag NATF = "NATF";
        public static readonly Tag FFPC = "FFPC";
        public static readonly Tag FFUI = "FFUI";
        public static readonly Tag FFIX = "FFIX";
        public static readonly Tag NFPT = "NFPT";
        public static readonly Tag FFPT = "FFPT";
        public static readonly Tag LNAM = "LNAM";
        public static readonly Tag RIND = "RIND";
        public static readonly Tag COMT = "COMT";
        public static readonly Tag FSPC = "FSPC";
        public static readonly Tag FSUI = "FSUI";
        public static readonly Tag FSIX = "FSIX";
        public static readonly Tag NSPT = "NSPT";
        public static readonly Tag FSPT = "FSPT";
        public static readonly Tag NAME = "NAME";
        public static readonly Tag ORNT = "ORNT";
        public static readonly Tag USAG = "USAG";
        public static readonly Tag MASK = "MASK";
        public static readonly Tag SGCC = "SGCC";
        public static readonly Tag SG2D = "SG2D";
        public static readonly Tag XCOO = "XCOO";
        public static readonly Tag YCOO = "YCOO";
        public static readonly Tag SG3D = "SG3D";
        public static readonly Tag VE3D = "VE3D";
        public static readonly Tag CATD = "CATD";

        public static implicit operator Tag(string s) => new Tag(s);
        /// <summary>
        /// Produces the same text as ToString, so zero bytes are dropped from the result.
        /// </summary>
        public static implicit operator string(Tag t) => t.ToString();
        /// <summary>
        /// Exposes the packed value, which makes tags usable wherever raw numbers are compared.
        /// </summary>
        public static implicit operator uint(Tag t) => t.val;

        public static bool operator ==(Tag tag1, Tag tag2) =>
            tag1.Equals(tag2);
        public static bool operator !=(Tag tag1, Tag tag2) =>
            !(tag1 == tag2);

        public override bool Equals(object obj)
        {
            if (obj is Tag) return Equals((Tag)obj);
            return false;
        }

        public bool Equals(Tag other) =>
            val == other.val;

        public override int GetHashCode() => val.GetHashCode();

        /// <summary>
        /// Walks the bytes from the most significant (shift 24) down to the least (shift 0) and
        /// appends each non-zero byte as a character. For example, 0x00004142 yields "AB".
        /// </summary>
        private static string DebugStr(ulong x)
        {
            var i = 24;
            var sb = new System.Text.StringBuilder();
            for (ulong v = 0; i >= 0; i -= 8)
            {
                v = x & ((ulong)0xFF << i);
                // Zero bytes are skipped, so a tag built from a string shorter than four
                // characters round-trips without leading NULs.
                if ((v = v >> i & 0xff) > 0)
                    sb.Append((char)v);
            }
            return sb.ToString();
        }

        public override string ToString()
        {
            return DebugStr(val);
        }
    }
}
