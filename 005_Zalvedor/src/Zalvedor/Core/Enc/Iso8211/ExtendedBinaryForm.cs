/*
 * Binary number forms numbered 1 to 5; 0 has no name.
 */
namespace Zalvedor.Core.Enc.Iso8211
{
    public enum ExtendedBinaryForm
    {
        IntegerUnsigned = 1,
        IntegerSigned = 2,
        RealFixedPoint = 3,
        RealFloating = 4,
        ComplexFloating = 5,
    }
}
