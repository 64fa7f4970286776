namespace App
{
    /// <summary>
    /// How a route leg runs between its two waypoints.
    /// </summary>
    public enum LegKind
    {
        Straight = 0,
        Arc = 1,
    }
}
