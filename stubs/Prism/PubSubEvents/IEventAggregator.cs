// Stand-in for Prism (Microsoft.Practices.Prism.PubSubEvents), which no registry serves: only the members the program calls.
namespace Microsoft.Practices.Prism.PubSubEvents
{
    public interface IEventAggregator
    {
        /// <summary>
        /// The single instance of the event type, made on first request.
        /// </summary>
        TEventType GetEvent<TEventType>() where TEventType : EventBase, new();
    }
}
