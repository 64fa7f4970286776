/*
 * Defines a Prism pub/sub event whose payload is a single bool.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class BooleanEvent : PubSubEvent<bool>
    {
    }
}
