namespace AutoUpdater
{
    /// <summary>
    /// A connecting line of a <see cref="Feature"/>.
    /// </summary>
    public sealed class Line
    {
    }
}
