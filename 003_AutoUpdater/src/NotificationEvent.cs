/*
 * Defines a Prism pub/sub event whose payload is an AppSettings object.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class NotificationEvent : PubSubEvent<AppSettings>
    {
    }
}
