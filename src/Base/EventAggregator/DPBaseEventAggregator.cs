using System;
using System.Collections.Generic;

namespace DRATEREX.Base.EventAggregator
{
    public static class DPBaseEventAggregator
    {
        /// <summary>
        /// One shared instance per event type, created on first request and kept for the process
        /// lifetime.
        /// </summary>
        private static readonly Dictionary<Type, object> _events = new Dictionary<Type, object>();

        /// <summary>
        /// Every caller asking for the same type gets the same instance, so subscribers and
        /// publishers meet without holding references to each other.
        /// </summary>
        public static TEventType GetEvent<TEventType>()
            where TEventType : new()
        {
            if (_events.TryGetValue(typeof(TEventType), out var value))
            {
                return (TEventType)value;
            }

            var tEvent = new TEventType();
            _events[typeof(TEventType)] = tEvent;

            return tEvent;
        }
    }

    public abstract class DPBaseEventBase
    {
        public delegate void EventAction();

        private List<EventAction> _subscriptions = new List<EventAction>();

        protected DPBaseEventBase()
        {
        }

        /// <summary>
        /// Shares method to be subscribed to all methods
        /// which should be subscribed. This way these methods
        /// will be called when the event is published.
        /// It's also protecting from double-subscription of the same method.
        /// </summary>
        /// <param name="action">Method to be subscribed to current event.</param>
        public void Subscribe(EventAction action)
        {
            // Removing first means subscribing twice leaves one entry. A repeat subscription moves
            // the handler to the end of the call order.
            _subscriptions.Remove(action);
            _subscriptions.Add(action);
        }

        /// <summary>
        /// Unsubscribes specified method from being called when event
        /// is published.
        /// </summary>
        public void Unsubscribe(EventAction action)
        {
            _subscriptions.Remove(action);
        }

        /// <summary>
        /// Calls every method subscribed to this event.
        /// </summary>
        public void Publish()
        {
            // Count is read on every pass. A handler added during Publish is called in the same
            // pass. Removing an earlier handler during Publish shifts the list and skips the next
            // one.
            for (int i = 0; i < _subscriptions.Count; ++i)
            {
                _subscriptions[i]();
            }
        }
    }

    public abstract class DPBaseEventBase<T>
    {
        public delegate void EventAction(T arg);

        private List<EventAction> _subscriptions = new List<EventAction>();

        protected DPBaseEventBase()
        {
        }

        /// <summary>
        /// Shares method to be subscribed to all methods
        /// which should be subscribed. This way these methods
        /// will be called when the event is published.
        /// It's also protecting from double-subscription of the same method.
        /// </summary>
        /// <param name="action">Method to be subscribed to current event.</param>
        public void Subscribe(EventAction action)
        {
            // Same remove-then-add rule as the parameterless event: no duplicates, and
            // re-subscribing moves the handler to the end.
            _subscriptions.Remove(action);
            _subscriptions.Add(action);
        }

        /// <summary>
        /// Unsubscribes specified method from being called when event
        /// is published.
        /// </summary>
        public void Unsubscribe(EventAction action)
        {
            _subscriptions.Remove(action);
        }

        /// <summary>
        /// Calls every method subscribed to this event.
        /// </summary>
        public void Publish(T arg)
        {
            // Same index loop as the parameterless Publish. Subscription changes made inside a
            // handler affect this pass.
            for (int i = 0; i < _subscriptions.Count; ++i)
            {
                _subscriptions[i](arg);
            }
        }
    }

    public class OnTestModeToggledEvent : DPBaseEventBase<bool>
    {
    }

    public class OnUtilitiesAndModulesLaunchedEvent : DPBaseEventBase
    {
    }

    public class OnModuleInitializedEvent : DPBaseEventBase<string>
    {
    }

    /// <summary>
    /// Contains key and bool fields to indicate weather module is on
    /// the screen (foreground) or hidden (background).
    /// </summary>
    public class OnModuleOnScreenEvent : DPBaseEventBase<string, bool>
    {
    }

    public class OnDataFetchStartedEvent : DPBaseEventBase
    {
    }

    public class OnDataFetchNotAllowedEvent : DPBaseEventBase
    {
    }

    public class OnDataFetchFailureEvent : DPBaseEventBase
    {
    }

    public class OnDataReFetchRequestedEvent : DPBaseEventBase
    {
    }

    public class OnCPReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnCustomGameReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnIAPReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnSubscriptionReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnAccountReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnUpdaterReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnWeChatReceiveDataEvent : DPBaseEventBase<string>
    {
    }

    public class OnAllDataReceivedEvent : DPBaseEventBase
    {
    }
}
