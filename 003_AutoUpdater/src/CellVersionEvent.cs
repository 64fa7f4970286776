/*
 * Defines a Prism pub/sub event that carries an EditionNumber wrapped in a CellVersionPayload
 * object.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{    
    public sealed class CellVersionEvent : PubSubEvent<CellVersionPayload>
    {
    }
    
    public sealed class CellVersionPayload
    {
        public EditionNumber CellVersion { get; set; }
    }
}
