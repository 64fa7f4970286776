/*
 * Immutable pairing of a GeoPoint position with a string identifier; both are fixed by the
 * constructor and only readable afterwards.
 */
using Zalvedor.Core.Geo;

namespace AutoUpdater
{
    public sealed class Label
    {
        public Label(GeoPoint position, string identifier)
        {
            this.Position = position;
            this.Identifier = identifier;
        }

        public GeoPoint Position
        {
            get;
            private set;
        }

        public string Identifier
        {
            get;
            private set;
        }
    }
}
