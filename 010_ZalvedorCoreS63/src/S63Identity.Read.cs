using System.IO;

namespace Zalvedor.Core.S63
{
    public partial class S63Identity
    {
        /// <summary>
        /// Reads a stored identity: the hardware id, then the user permit issued for it.
        /// </summary>
        public static S63Identity Read(BinaryReader br)
        {
            var hwId = new HardwareId(br.ReadString());
            var up = new UserPermit(br.ReadString());
            return new S63Identity(hwId.CreateBlowFish(), up);
        }
    }
}
