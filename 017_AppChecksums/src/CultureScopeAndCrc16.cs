/*
 * CultureScope switches the current thread's culture to one named by a packed string and puts the
 * old one back on Dispose, so it belongs in a using block on one thread. Crc16 computes a 16-bit
 * checksum bit by bit over a byte list. Every mask, shift, loop bound and XOR constant it uses
 * comes from EmbeddedResourceReader.ReadInt32 at a fixed offset, and those reads are repeated on
 * each iteration.
 */
using System;
using System.IO.Compression;
using System.Security.Cryptography;
using System.Collections.Generic;
using System.Globalization;
namespace App.Checksums
{
	public sealed class CultureScope : IDisposable
    {
        /// <summary>
        /// Captured before the switch, so Dispose can restore it even when the new culture could
        /// not be set.
        /// </summary>
        private readonly CultureInfo PreviousCulture;
        public CultureScope()
        {
            this.PreviousCulture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // An invalid or unavailable culture name throws here; the empty catch leaves the
            // thread on its previous culture.
            try //as proposed in http://stackoverflow.com/questions/3002592/culture-problem-in-net-with-money-string-format-in-nunit-try-block#3002666
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = new CultureInfo(EmbeddedStrings.ReadPackedString(1));
            }
            catch (Exception)
            {
            }
        }
        public void Dispose()
        {
            // This acts on whichever thread calls Dispose, not necessarily the one that built the
            // scope.
            System.Threading.Thread.CurrentThread.CurrentCulture = this.PreviousCulture;
        }
    }
}
namespace App.Checksums
{
	using System.Collections.Generic;
    public static class Crc16
    {
        public static ushort ComputeChecksum(List<byte> bytes)
        {
            // A null list throws at the Count check below.
            ushort crc = (ushort)EmbeddedResourceReader.ReadInt32(0);

            // An empty list skips the bit loop and the final shift step, and returns only the
            // complemented starting value.
            if (bytes.Count == (0))
            {
                crc = (ushort)(~crc);                
            }
            else
            {
                ushort b;
                foreach (var item in bytes)
                {
                    b = (ushort)(EmbeddedResourceReader.ReadInt32(4) & item);
                    for (int i = EmbeddedResourceReader.ReadInt32(8); i < EmbeddedResourceReader.ReadInt32(44); i += EmbeddedResourceReader.ReadInt32(36))
                    {
                        // When the comparison holds, crc is shifted and XORed with the value at
                        // offset 28; otherwise it is only shifted.
                        if ((((crc & EmbeddedResourceReader.ReadInt32(12)) ^ (b & EmbeddedResourceReader.ReadInt32(16))) > EmbeddedResourceReader.ReadInt32(20)))
                        {
                            crc = (ushort)((crc >> EmbeddedResourceReader.ReadInt32(24)) ^ EmbeddedResourceReader.ReadInt32(28));
                        }
                        else
                        {
                            crc = (ushort)(crc >> EmbeddedResourceReader.ReadInt32(32));
                        }
                        // Shifting b exposes its next bit to the test on the next pass.
                        b = (ushort)(b >> EmbeddedResourceReader.ReadInt32(40));
                    }
                }
                crc = (ushort)~crc;
                // b keeps a copy of the complemented crc, so crc shifted one way can be ORed with
                // the masked copy shifted the other way.
                b = crc;
                crc = (ushort)((crc << EmbeddedResourceReader.ReadInt32(48)) | (b >> EmbeddedResourceReader.ReadInt32(52)) & EmbeddedResourceReader.ReadInt32(56));
            }
            return crc;
        }
    }
}
