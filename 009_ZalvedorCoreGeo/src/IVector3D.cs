/*
 * Extends the component-array vector contract with X, Y and Z accessors and a Length of the same
 * type.
 */
namespace Zalvedor.Core.Geo
{
    public interface IVector3D<out T> : IVector<T> where T : struct
    {
        T X { get; }
        T Y { get; }
        T Z { get; }

        T Length { get; }
    }
}
