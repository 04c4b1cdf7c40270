using System.Collections.Generic;
using System.Linq;

namespace Obnolia.Wpf.Mvvm.Communication
{
    /// <summary>
    /// Simple publish-subscribe to be used to raise events across an application.
    /// Allow for multiple layers of hierarchy and an opportunity for someone with
    /// no prior knowledge of the core logic to insert meaningful interaction
    /// </summary>
    public static class EventAggregator
    {
        
        /// <summary>
        /// One lock guards every event name, so a listener that runs long holds up all publishers
        /// and subscribers.
        /// </summary>
        private static readonly object SyncLock = new object();
        private static readonly IEventConsumers EventConsumers = new EventConsumersRepository();

        /// <summary>
        /// Accept a delegate as part of the broadcast for which we give an identifier
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="consumer"></param>
        public static void Register(string eventName, IEventListener consumer)
        {
            lock (SyncLock)
            {
                // Asking for an unknown name creates its registry, so registering before any raise
                // works.
                EventConsumers.ForEvent(eventName).Register(consumer);
            }
        }

        /// <summary>
        /// Raise an event with given identifier and passed data to the listeners
        /// registered under that identifier.
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="eventData"></param>
        public static void RaiseEvent(string eventName, object eventData)
        {
            lock (SyncLock)
            {
                // Listeners run inside the lock on the raising thread; raising an event with no
                // listeners leaves its LastData untouched.
                EventConsumers.ForEvent(eventName).Raise(eventData);
            }
        }

        /// <summary>
        /// Remove a delegate from the event registry.
        /// The Register / UnRegister operations are mutually exclusive or 1-2-1
        /// meaning each Register needs a corresponding UnRegign and the input must be identical.
        /// At the moment there is NO range checking, number emenator or other mathematical protocol to
        /// gaurantee no collisions in registration beyond what the underlying event registry can perform 
        /// </summary>
        /// <param name="eventName"></param>
        /// <param name="consumer"></param>
        public static void UnRegister(string eventName, IEventListener consumer)
        {
            lock (SyncLock)
            {
                // Removes one matching entry; a listener registered twice stays once.
                EventConsumers.ForEvent(eventName).UnRegister(consumer);
            }
        }

        /// <summary>
        /// returns the last emmitted data from the given eventName
        /// </summary>
        /// <param name="eventName"></param>
        /// <returns></returns>
        public static object LastData(string eventName)
        {
            lock (SyncLock)
            {
                // Null until the event has been raised with at least one listener present; unknown
                // names get an empty registry created.
                return EventConsumers.ForEvent(eventName).LastData;
            }
        }
    }

    internal class EventConsumersRepository : IEventConsumers
    {
        readonly Dictionary<string, IEventRegistry> _eventRegistryStorage =
            new Dictionary<string, IEventRegistry>();
        public IEventRegistry ForEvent(string eventName)
        {
            // Creates the registry on first use; a null name throws from the dictionary.
            if (!_eventRegistryStorage.ContainsKey(eventName))
            {
                _eventRegistryStorage[eventName] = new EventRegistry();
                return _eventRegistryStorage[eventName];
            }
            return _eventRegistryStorage[eventName];
        }

        internal class EventRegistry : IEventRegistry
        {
            readonly List<IEventListener> _eventListener = new List<IEventListener>();
            public void Register(IEventListener eventListener)
            {
                // Duplicates are allowed, so the same listener added twice is invoked twice per
                // raise.
                _eventListener.Add(eventListener);
            }

            public void Raise(object eventData)
            {
                // Runs over a copy, so a listener that registers or unregisters here changes who
                // hears the next raise, not this one.
                _eventListener.ToList().ForEach(ev =>
                    {
                        // Set inside the loop, so LastData changes only when there is at least one
                        // listener.
                        LastData = eventData;
                        // A listener that throws stops the rest.
                        ev.Invoke(eventData);
                    });
            }

            public void UnRegister(IEventListener eventListener)
            {
                _eventListener.Remove(eventListener);
            }

            public object LastData { get; private set; }
        }
    }
}
