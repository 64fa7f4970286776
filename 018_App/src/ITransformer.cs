namespace App
{
    /// <summary>
    /// Specifies a step that transforms a catalogue feed.
    /// </summary>
    public interface ITransformer
    {
        /// <summary>
        /// Transforms the specified catalogue feed.
        /// </summary>
        /// <param name="feed">
        /// The feed to transform.
        /// </param>
        /// <returns>
        /// The transformed feed.
        /// </returns>
        CatalogueFeed Transform(CatalogueFeed feed);
    }
}
