/*
 * Defines a Prism pub-sub event and its payload: a publisher builds a RefreshRequest naming a
 * Port, and subscribers receive that object.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class RefreshRequestedEvent : PubSubEvent<RefreshRequest>
    {

    }

    /// <summary>
    /// Parameters to use to send <see cref="RefreshRequestedEvent"/>
    /// </summary>
    public sealed class RefreshRequest
    {
        /// <summary>
        /// Force defaults to false, so new RefreshRequest(p) is an unforced request.
        /// </summary>
        public RefreshRequest(Port type, bool force = false)
        {
            Type = type;
            Force = force;
        }

        public bool Force { get; set; }
        public Port Type { get; set; }
    }

}
