/*
 * Loads a decoded byte blob from an embedded resource once, in the static constructor, and reads
 * length-prefixed UTF-16 strings out of it by byte offset. After that, every ReadString call only
 * reads from the blob.
 */
namespace App {
    using System;
    using System.IO;
    using System.Reflection;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Text;
    
    
	
	    internal sealed class StringTable {
        
        internal static readonly byte[] Data;
        
        static StringTable() {
            if ((Data == null)) {
                // The resource name is stored Base64-encoded and turned back into text as UTF-8
                // before the lookup.
                string resourceName = "Q2hlcnNvZnQuWGR0JA==";
                byte[] data = Convert.FromBase64String(resourceName);
                resourceName = System.Text.Encoding.UTF8.GetString(data, 0, data.Length);
                Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
                Data = ResourceDecoder.DecodeStreamSafe(97L, stream);
            }
        }
        
        /// <summary>
        /// The first byte's top bits set the width of the length prefix: 0 means one byte (0–127),
        /// 10 means two bytes carrying 14 bits, 11 means four bytes carrying 30 bits. The length
        /// counts bytes, not characters; for example, prefix 0x81 0x02 gives 258 bytes, decoded as
        /// 129 UTF-16 characters starting right after the prefix.
        /// </summary>
        internal static string ReadString(int offset) {
            int count = 0;
            if ((Data[offset] & 128) == 0) {
                count = Data[offset];
                ++offset;
            }
            else if ((Data[offset] & 64) == 0) {
                count = ((Data[offset] & ~128) << 8);
                count |= Data[(offset + 1)];
                offset += 2;
            }
            else {
                count = ((Data[offset] & ~192) << 24);
                count |= (Data[(offset + 1)] << 16);
                count |= (Data[(offset + 2)] << 8);
                count |= Data[(offset + 3)];
                offset += 4;
            }
            // A zero length returns an empty string without reading past the prefix.
            if ((count < 1)) {
                return string.Empty;
            }
            string s = System.Text.Encoding.Unicode.GetString(Data, offset, count);
            // Interning makes repeated reads of one offset return the same string instance.
            return string.Intern(s);
        }
    }
}
