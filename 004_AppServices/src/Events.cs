using Microsoft.Practices.Prism.PubSubEvents;

namespace App.Services
{
    /// <summary>
    /// Published after new data came from the fleet-tracking service.
    /// </summary>
    public sealed class PaysReceivedEvent : PubSubEvent<PaysReceivedEventArgs>
    {
    }

    public sealed class PaysReceivedEventArgs
    {
        public enum PayloadKind
        {
            Location
        }

        public PayloadKind Kind { get; set; }

        /// <summary>
        /// True when the reload was forced by the user.
        /// </summary>
        public bool IsForced { get; set; }
    }

    /// <summary>
    /// Published with true when a user subscribed and false when the user was reset.
    /// </summary>
    public sealed class UserChangedEvent : PubSubEvent<bool>
    {
    }
}
