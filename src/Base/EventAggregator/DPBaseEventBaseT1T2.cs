using System.Collections.Generic;

namespace DRATEREX.Base.EventAggregator
{
    /// <summary>
    /// Event with two arguments, for example a module key and whether that module is on screen.
    /// Same subscription rules as the one-argument event: no duplicates, re-subscribing moves the
    /// handler to the end.
    /// </summary>
    public abstract class DPBaseEventBase<T1, T2>
    {
        public delegate void EventAction(T1 arg1, T2 arg2);

        private List<EventAction> _subscriptions = new List<EventAction>();

        protected DPBaseEventBase()
        {
        }

        /// <summary>
        /// Subscribes the method so it is called when the event is published; a method already
        /// subscribed is not added twice.
        /// </summary>
        public void Subscribe(EventAction action)
        {
            _subscriptions.Remove(action);
            _subscriptions.Add(action);
        }

        /// <summary>
        /// Calls every method subscribed to this event.
        /// </summary>
        public void Publish(T1 arg1, T2 arg2)
        {
            for (int i = 0; i < _subscriptions.Count; ++i)
            {
                _subscriptions[i](arg1, arg2);
            }
        }
    }
}
