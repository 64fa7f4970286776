using System;
using System.Text;

namespace Zalvedor.Core.S63
{
    /// <summary>
    /// An OEM manufacturer: its id (M_ID, four characters, closing every user permit) and its
    /// key (M_KEY, five characters), which encrypts hardware ids in user permits.
    /// </summary>
    public sealed class Manufacturer
    {
        public Manufacturer(string code, string key)
        {
            if (code is null || code.Length != 4)
                throw new ArgumentException("Expected a 4-character manufacturer id", nameof(code));
            if (key is null || key.Length != 5)
                throw new ArgumentException("Expected a 5-character manufacturer key", nameof(key));
            Code = code;
            Key = new BlowFish(Encoding.ASCII.GetBytes(key));
        }

        public string Code { get; }

        internal BlowFish Key { get; }

        internal UserPermit CreateUserPermit(in HardwareId hwid) => UserPermit.Create(Key, in hwid, Code);
    }
}
