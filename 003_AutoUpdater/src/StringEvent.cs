/*
 * Defines a Prism pub/sub event whose payload is a single string.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class StringEvent : PubSubEvent<string>
    {
    }
}
