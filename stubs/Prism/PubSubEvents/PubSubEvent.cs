// Stand-in for Prism (Microsoft.Practices.Prism.PubSubEvents), which no registry serves: only the members the program calls.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Microsoft.Practices.Prism.PubSubEvents
{
    /// <summary>
    /// An event with a payload: Publish calls every subscriber, each on the thread it chose.
    /// Subscribers are held by strong references until the event is gone.
    /// </summary>
    public class PubSubEvent<TPayload> : EventBase
    {
        private readonly List<Subscription> subscriptions = new List<Subscription>();

        public SubscriptionToken Subscribe(Action<TPayload> action)
        {
            return this.Subscribe(action, ThreadOption.PublisherThread);
        }

        /// <summary>
        /// UIThread needs the aggregator to have been made on a thread with a synchronization
        /// context (the UI thread).
        /// </summary>
        public SubscriptionToken Subscribe(Action<TPayload> action, ThreadOption threadOption)
        {
            if (action == null)
            {
                throw new ArgumentNullException(nameof(action));
            }
            if (threadOption == ThreadOption.UIThread && this.SynchronizationContext == null)
            {
                throw new InvalidOperationException("To use the UIThread option for subscribing, the EventAggregator must be constructed on the UI thread.");
            }
            Subscription subscription = new Subscription(action, threadOption, new SubscriptionToken());
            lock (this.subscriptions)
            {
                this.subscriptions.Add(subscription);
            }
            return subscription.Token;
        }

        public void Publish(TPayload payload)
        {
            Subscription[] current;
            lock (this.subscriptions)
            {
                current = this.subscriptions.ToArray();
            }
            foreach (Subscription subscription in current)
            {
                Action<TPayload> action = subscription.Action;
                switch (subscription.ThreadOption)
                {
                    case ThreadOption.UIThread:
                        this.SynchronizationContext.Post(state => action((TPayload)state), payload);
                        break;
                    case ThreadOption.BackgroundThread:
                        Task.Run(() => action(payload));
                        break;
                    default:
                        action(payload);
                        break;
                }
            }
        }

        private sealed class Subscription
        {
            public Subscription(Action<TPayload> action, ThreadOption threadOption, SubscriptionToken token)
            {
                this.Action = action;
                this.ThreadOption = threadOption;
                this.Token = token;
            }

            public Action<TPayload> Action { get; }

            public ThreadOption ThreadOption { get; }

            public SubscriptionToken Token { get; }
        }
    }
}
