namespace Geodesy
{
    /// <summary>
    /// Which kind of line a GeoCell is; each kind reports its value from hidden data, and cells are
    /// compared by it only.
    /// </summary>
    public enum Toggle : int
    {
    }
}
