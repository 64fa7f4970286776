using System.Linq;

namespace Archive
{
    public sealed class KeyMaterial
    {
        public KeyMaterial(string decipheredKey)
        {
            Key = decipheredKey.FromASCII().Take(IntConstantResolver.Resolve(996)).ToArray();
        }

        public KeyMaterial(ulong decipheredKey)
        {
            Key = decipheredKey.ToBytes().Take(IntConstantResolver.Resolve(992)).ToArray();
        }

        public byte[] Key { get; private set; }
        public ulong Number => Key.ToULong<byte>(IntConstantResolver.Resolve(988));
        public string Text => Key.FromASCII();
    }
}
