// Stand-in for Prism (Microsoft.Practices.Prism.PubSubEvents), which no registry serves: only the members the program calls.
using System.Threading;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    /// <summary>
    /// Base of the events an <see cref="IEventAggregator"/> hands out. The aggregator sets the
    /// synchronization context that UIThread subscribers are called on.
    /// </summary>
    public abstract class EventBase
    {
        public SynchronizationContext SynchronizationContext { get; set; }
    }
}
