/*
 * Prism pub-sub event whose payload is a single bool value.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class FullLoadChangedEvent : PubSubEvent<bool>
    {
    }
}
