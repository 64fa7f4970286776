/*
 * Pairs a ProjectedRing source with a MarkerCategory, which is passed on to MarkerBase, and a
 * DrawMode theme. The theme can be changed after construction; the source cannot.
 */
namespace Zalvedor.Draw
{
    public sealed class PaletteItem : MarkerBase
    {
        ProjectedRing _Source;
        DrawMode _Theme;

        /// <summary>
        /// Chains to the three-argument constructor and takes the theme from the integer stored at
        /// offset 0 of EmbeddedData.
        /// </summary>
        public PaletteItem(ProjectedRing source, MarkerCategory category)
            : this(source, category, (DrawMode)EmbeddedData.ReadInt32(0))
        {

        }
        public PaletteItem(ProjectedRing source, MarkerCategory category, DrawMode theme)
            : base(category)
        {
            _Source = source;
            _Theme = theme;
        }

        public ProjectedRing GetSource() { return _Source; }

        public DrawMode Theme { get { return _Theme; } set { _Theme = value; } }

    }
}
