/*
 * Three byte-valued profiles numbered from 1, so the default value 0 has no name.
 */
namespace Zalvedor.Core.Enc
{
    public enum ApplicationProfile: byte
    {
        EN=1,
        ER=2,
        DD=3,
    }
}
