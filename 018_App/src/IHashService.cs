namespace App
{
    /// <summary>
    /// The chart service connection that the stores send their requests through.
    /// </summary>
    public interface IHashService : IBlobStore
    {
    }
}
