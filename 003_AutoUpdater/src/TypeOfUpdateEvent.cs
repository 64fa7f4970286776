/*
 * Prism pub-sub event whose UpdateNotification payload carries one UpdateType, chosen in the
 * constructor.
 */
using Microsoft.Practices.Prism.PubSubEvents;

namespace AutoUpdater
{
    public sealed class TypeOfUpdateEvent : PubSubEvent<UpdateNotification>
    {
    }

    public sealed class UpdateNotification
    {
        public enum UpdateType
        {
            None, Insert, Delete, Replace, Truncate
        }

        public UpdateNotification(UpdateType typeOfUpdate)
        {
            TypeOfUpdate = typeOfUpdate;
        }

        /// <summary>
        /// The private setter means the type given at construction cannot be changed by
        /// subscribers.
        /// </summary>
        public UpdateType TypeOfUpdate { get; private set; }
    }
}
