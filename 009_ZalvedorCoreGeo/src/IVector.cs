namespace Zalvedor.Core.Geo
{
    /// <summary>
    /// Represents an <see cref="IVector{T}"/>.
    /// </summary>
    public interface IVector<out T> where T : struct
    {
        /// <summary>
        /// Components exposes the vector's values as an array of value-type elements.
        /// </summary>
        T[] Components { get; }
    }
}
