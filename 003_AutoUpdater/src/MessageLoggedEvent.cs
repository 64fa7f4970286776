/*
 * Prism pub-sub event that delivers a LoggedMessage payload to subscribers.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class MessageLoggedEvent : PubSubEvent<LoggedMessage>
    {
    }
}
