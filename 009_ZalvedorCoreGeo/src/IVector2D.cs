/*
 * Adds named X and Y accessors to the generic component-array vector contract.
 */
namespace Zalvedor.Core.Geo
{
    public interface IVector2D<out T> : IVector<T> where T : struct
    {
        T X { get; }
        T Y { get; }
    }
}
