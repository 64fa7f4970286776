using System;
using System.Collections.Generic;
using System.Linq;
using Zalvedor.Core.S63.Permits;

namespace Archive
{
    public sealed class PermitFile
    {
        public PermitFile(string permit) 
        {
            KeyMaterial key = new KeyMaterial(permit);
            Second = key;
            First = key;
        }

        public PermitFile(string permit, string permit2)
        {
            First = new KeyMaterial(permit);
            Second = new KeyMaterial(permit2);
        }

        public PermitFile(ulong permit, ulong permit2)
        {
            First = new KeyMaterial(permit);
            Second = new KeyMaterial(permit2);
        }

        public static PermitFile LoadPermit(string s, string file = "C:\\test\\permits\\permit.txt")
        {
            string permit = s;
            char[] chars = new Char[IntConstantResolver.Resolve(1000)];
            chars[IntConstantResolver.Resolve(1004)] = (char)IntConstantResolver.Resolve(1008);
            permit = s.Split(chars).First();

            Permit p = Permit.Load(file);

            return LoadPermit(permit, p);
        }

        public static PermitFile LoadPermit(string s, Permit permit)
        {
            PermitEntry t;
            if(!permit.Contains(s, out t))
            {
                throw new ArgumentOutOfRangeException("No permit found.");
            }
            PermitPair b = t.Pair;
            string first = Descrmble(b.EncryptedKey1.ToString());
            string second = Descrmble(b.EncryptedKey2.ToString());
            return new PermitFile(first, second);
        }

        private static string Descrmble(string s)
        {
            Cipher des = new Cipher("Unknown Secret");
            byte[] secret = des.Decrypt(s.FromBase64());
            byte[] buffer = new byte[IntConstantResolver.Resolve(1012)];
            Buffer.BlockCopy(secret, IntConstantResolver.Resolve(1016), buffer, IntConstantResolver.Resolve(1020), IntConstantResolver.Resolve(1024));
            return buffer.FromASCII();
        }

        public KeyMaterial First { get; private set; }
        public KeyMaterial Second { get; private set; }

        public IEnumerable<KeyMaterial> KeyMaterials
        {
            get
            {
                yield return First; 
                if(Second != default(KeyMaterial))
                yield return Second;
            }
        }
    }
}
