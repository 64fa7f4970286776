/*
 * Wraps a scheme administrator's DSA public key and uses it to verify that a data server's hashed
 * public key was signed by that administrator. Successful verifications are cached by byte content
 * in a locked set, so repeated checks of the same certificate skip the DSA work. Failures are not
 * cached. Instances come from an X.509 blob or from a key that may be absent, and authentication
 * throws when the key is absent.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;

namespace Zalvedor.Core.S63
{
    public class SchemeAdministratorCertificate
    {
        private readonly DSA? _dsa;

        public static readonly SchemeAdministratorCertificate IhoCrt;
        public static readonly SchemeAdministratorCertificate PrimarCrt;

        /// <summary>
        /// Holds certificate pairs that have already passed verification. It is guarded by locking
        /// on the set itself.
        /// </summary>
        private HashSet<SADataServerCertificate> _knownGood = new HashSet<SADataServerCertificate>();

        internal SchemeAdministratorCertificate(string certInfo, DateTimeOffset expiry, DSA? dsa)
        {
            CertInfo = certInfo;
            ExpiryDate = expiry;
            _dsa = dsa;
        }

        public string CertInfo { get; }
        public DateTimeOffset ExpiryDate { get; }

        private DSA GetDsa()
        {
            var r = _dsa;
            if (r is null)
                throw Zalvedor.Core.Enc.Sse.Exception(5);
            return r;
        }

        public bool AuthenticateDataServerCertificate(byte[] saSignedDataServerCertificate, byte[] hashedPublicKey)
        {
            var dsa = GetDsa();
            var v = new SADataServerCertificate
            {
                DSCertificate = saSignedDataServerCertificate,
                PKHash = hashedPublicKey
            };
            // The lock is held only around access to the set, and verification runs outside it.
            // Two threads may therefore verify the same pair, and the second Add then simply
            // returns false.
            lock (_knownGood)
            {
                if (_knownGood.Contains(v))
                    return true;
            }
            // The hashed public key is passed as the hash and the administrator-signed certificate
            // as the signature.
            var r = dsa.VerifySignature(v.PKHash, v.DSCertificate);
            if (r)
            {
                lock (_knownGood)
                {
                    _ = _knownGood.Add(v);
                }
            }
            return r;
        }

        public bool AuthenticateDataServerCertificate(CellSignature cellSignature)
        {
            return AuthenticateDataServerCertificate(cellSignature.SASignedDataServerCertificate, cellSignature.HashedPublicKey);
        }

        public static SchemeAdministratorCertificate FromX509Blob(byte[] x509blob)
        {
            using var x509 = new X509Certificate2(x509blob, (string?)null);
            return new SchemeAdministratorCertificate(x509.Subject, (DateTimeOffset)x509.NotAfter, ObtainPublicKey(x509));
        }

        private static DSA ObtainPublicKey(X509Certificate2 cert)
        {
            // The cast throws InvalidCastException if the certificate's key is not DSA.
            return (DSA)cert.PublicKey.Key;
        }

        private struct SADataServerCertificate : IEquatable<SADataServerCertificate>
        {
            public byte[] PKHash { get; set; }
            public byte[] DSCertificate { get; set; }

            public override bool Equals(object? obj)
            {
                return obj is SADataServerCertificate signature && Equals(signature);
            }

            public bool Equals(SADataServerCertificate signature)
            {
                // Compares array contents rather than references, so separately read copies of the
                // same bytes match a cached entry.
                return Equals(PKHash, signature.PKHash) && Equals(DSCertificate, signature.DSCertificate);
            }

            public override int GetHashCode()
            {
                var hashCode = 1869602856;
                hashCode = hashCode * -1521134295 + GetHashCode(PKHash);
                hashCode = hashCode * -1521134295 + GetHashCode(DSCertificate);
                return hashCode;
            }

            private static bool Equals(byte[] x, byte[] y) => x.SequenceEqual(y);

            private static int GetHashCode(byte[] obj)
            {
                var s = obj.AsSpan();
                int eight_bytes_count = s.Length / 8;
                int hashCode = 17;
                // Reads the array as whole 8-byte words, then folds in the leftover bytes one at a
                // time. A 20-byte array hashes two words covering bytes 0 to 15, then bytes 16 to
                // 19.
                var asUlongs = System.Runtime.InteropServices.MemoryMarshal.Cast<byte, ulong>(s);
                for (var i = 0; i < asUlongs.Length; i++)
                {
                    var v = asUlongs[i];
                    hashCode = 31 * hashCode + v.GetHashCode();
                }
                for (var i = eight_bytes_count * 8; i < s.Length; i++)
                {
                    var v = s[i];
                    hashCode = 31 * hashCode + v.GetHashCode();
                }
                return hashCode;
            }

            public static bool operator ==(SADataServerCertificate left, SADataServerCertificate right)
            {
                return left.Equals(right);
            }

            public static bool operator !=(SADataServerCertificate left, SADataServerCertificate right)
            {
                return !(left == right);
            }
        }
    }
}
