/*
 * Three horizontal alignment values; Left, Right, Centre default to 0, 1, 2.
 */
namespace Lanbezo.App.Converters
{
    public enum HorizontalAlignment
    {
        Left,
        Right,
        Centre
    }
}
