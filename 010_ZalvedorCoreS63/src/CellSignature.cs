using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// An S-63 signature file: the data server's DSA signature of the cell file (parts R and S),
    /// the scheme administrator's signature of the data server's public key (R and S), and that
    /// public key (p, q, g, y). Each part is a "//" header line followed by hex lines.
    /// </summary>
    public sealed class CellSignature
    {
        public enum ValidationResult
        {
            Okay,
            DataServerCertificateInvalid,
            SignatureInvalid,
        }

        private const int PartLength = 20;

        private byte[] _cellSignature;
        private DSAParameters _publicKey;

        private CellSignature() { }

        /// <summary>
        /// R and S of the scheme administrator's signature of the data server's public key.
        /// </summary>
        public byte[] SASignedDataServerCertificate { get; private set; }

        /// <summary>
        /// SHA-1 of the public key part of the file, from its "// BIG p" line to the end.
        /// </summary>
        public byte[] HashedPublicKey { get; private set; }

        /// <summary>
        /// The signature file sits beside the cell file, with the first character of the file
        /// name replaced by 'S'.
        /// </summary>
        public static string GetSignatureFileName(string cellPath)
        {
            var directory = Path.GetDirectoryName(cellPath) ?? string.Empty;
            var name = Path.GetFileName(cellPath);
            if (name.Length == 0)
                throw new ArgumentException("No cell file name", nameof(cellPath));
            return Path.Combine(directory, "S" + name.Substring(1));
        }

        public static CellSignature ReadFrom(Stream stream)
        {
            string text;
            using (var reader = new StreamReader(stream, Encoding.ASCII, false, 1024, leaveOpen: true))
                text = reader.ReadToEnd();
            var parts = new List<byte[]>();
            var hex = (StringBuilder)null;
            var publicKeyStart = -1;
            var position = 0;
            foreach (var rawLine in text.Split('\n'))
            {
                var line = rawLine.Trim();
                if (line.StartsWith("//", StringComparison.Ordinal))
                {
                    if (hex != null)
                        parts.Add(Convert.FromHexString(hex.ToString()));
                    hex = new StringBuilder();
                    if (parts.Count == 4 && publicKeyStart < 0)
                        publicKeyStart = position;
                }
                else if (line.Length > 0)
                {
                    if (hex == null)
                        throw new InvalidDataException("Signature data before the first part header");
                    foreach (var c in line)
                    {
                        if (Uri.IsHexDigit(c))
                            hex.Append(c);
                        else if (c != ' ' && c != '.')
                            throw new InvalidDataException("Invalid character in signature file");
                    }
                }
                position += rawLine.Length + 1;
            }
            if (hex != null)
                parts.Add(Convert.FromHexString(hex.ToString()));
            if (parts.Count != 8 || publicKeyStart < 0)
                throw new InvalidDataException("Expected 8 parts in signature file");

            using var sha1 = SHA1.Create();
            return new CellSignature
            {
                _cellSignature = Concat(parts[0], parts[1]),
                SASignedDataServerCertificate = Concat(parts[2], parts[3]),
                _publicKey = new DSAParameters { P = parts[4], Q = parts[5], G = parts[6], Y = parts[7] },
                HashedPublicKey = sha1.ComputeHash(Encoding.ASCII.GetBytes(text.Substring(publicKeyStart))),
            };
        }

        /// <summary>
        /// R and S as one IEEE P1363 signature, each left-padded to 20 bytes.
        /// </summary>
        private static byte[] Concat(byte[] r, byte[] s)
        {
            if (r.Length > PartLength || s.Length > PartLength)
                throw new InvalidDataException("Signature part too long");
            var result = new byte[2 * PartLength];
            r.CopyTo(result, PartLength - r.Length);
            s.CopyTo(result, 2 * PartLength - s.Length);
            return result;
        }

        /// <summary>
        /// With checkCert, the data server's key must be signed by a scheme administrator whose
        /// certificate is known; without one the check fails. Then the cell's SHA-1 must verify
        /// under the data server's key. The stream is read from its current position.
        /// </summary>
        public ValidationResult Validate(Stream cellStream, bool checkCert)
        {
            if (checkCert && !IsDataServerCertified())
                return ValidationResult.DataServerCertificateInvalid;
            byte[] hash;
            using (var sha1 = SHA1.Create())
                hash = sha1.ComputeHash(cellStream);
            using var dsa = DSA.Create();
            dsa.ImportParameters(_publicKey);
            return dsa.VerifySignature(hash, _cellSignature) ? ValidationResult.Okay : ValidationResult.SignatureInvalid;
        }

        private bool IsDataServerCertified()
        {
            foreach (var sa in new[] { SchemeAdministratorCertificate.IhoCrt, SchemeAdministratorCertificate.PrimarCrt })
            {
                if (sa != null && sa.AuthenticateDataServerCertificate(this))
                    return true;
            }
            return false;
        }
    }
}
