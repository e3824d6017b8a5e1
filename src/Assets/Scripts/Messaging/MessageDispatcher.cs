using System;
using System.Collections.Generic;
using UnityEngine;

namespace Messaging
{
    /// <summary>
    /// Message dispatching system for subscribing and unsubscribing to various events
    /// and providing a means by which those events can be dispatched generically.
    /// </summary>
    public class MessageDispatcher : MonoBehaviour
    {
        /// <summary>
        /// A queued event together with the Time.time at or after which Update dispatches it.
        /// </summary>
        public struct DelayedEvent
        {
            public GameEvent.EventNames ev;
            public float time;

            public DelayedEvent(GameEvent.EventNames eventName, float dispatchTime)
            {
                ev = eventName;
                time = dispatchTime;
            }
        }

        private List<ISubscriber> listeners;
        private Dictionary<GameEvent.EventNames, List<ISubscriber>> subscriptions;
        private List<DelayedEvent> delayedEvents;
        private static MessageDispatcher instance;
        public static MessageDispatcher Instance { get { return instance; } }

        void Awake()
        {
            // Set unconditionally, so the most recent Awake wins.
            instance = this;
            subscriptions = new Dictionary<GameEvent.EventNames, List<ISubscriber>>();
            listeners = new List<ISubscriber>();
            delayedEvents = new List<DelayedEvent>();
        }

        // Use this for initialization
        void Start()
        {
        }

        void Update()
        {
            for (int i = 0; i < delayedEvents.Count; i++)
            {
                if (Time.time >= delayedEvents[i].time)
                {
                    // Anything queued during this dispatch has a later time, because delay > 0, so
                    // it waits for a later frame.
                    DispatchEvent(delayedEvents[i].ev);
                    // Remove matches by value and drops the first equal entry; i-- keeps the next
                    // entry from being skipped.
                    delayedEvents.Remove(delayedEvents[i]);
                    i--;
                }
            }
        }

        /// <summary>
        /// Add subscriber.
        /// </summary>
        /// <param name="listener">Listener to be added.</param>
        public void AddListener(ISubscriber listener)
        {
            listeners.Add(listener);
        }

        /// <summary>
        /// Removes subscriber.
        /// </summary>
        /// <param name="listener">Listener to be removed.</param>
        public void RemoveListener(ISubscriber listener)
        {
            listeners.Remove(listener);
        }

        /// <summary>
        /// Subscribe the specified subscriber and eventName.
        /// </summary>
        /// <param name="subscriber">Subscriber.</param>
        /// <param name="eventName">Event name.</param>
        public void Subscribe(ISubscriber subscriber, GameEvent.EventNames eventName)
        {
            // Subscribing twice adds the subscriber twice, and it then receives the event twice.
            if (!subscriptions.ContainsKey(eventName))
            {
                subscriptions[eventName] = new List<ISubscriber>();
            }
            subscriptions[eventName].Add(subscriber);
        }

        /// <summary>
        /// Unsubscribe the specified subscriber and eventName.
        /// </summary>
        /// <param name="subscriber">Subscriber.</param>
        /// <param name="eventName">Event name.</param>
        public void Unsubscribe(ISubscriber subscriber, GameEvent.EventNames eventName)
        {
            // Throws KeyNotFoundException if nothing ever subscribed to eventName. Otherwise it
            // removes one occurrence.
            subscriptions[eventName].Remove(subscriber);
        }

        /// <summary>
        /// Dispatchs the event to all subscribed objects.
        /// </summary>
        /// <param name="eventName">Event name.</param>
        public void DispatchEvent(GameEvent.EventNames eventName, float delay = -1)
        {
            // A zero or negative delay, including the default -1, dispatches immediately and
            // synchronously.
            if (delay > 0)
            {
                delayedEvents.Add(new DelayedEvent(eventName, Time.time + delay));
                return;
            }
        
            if (subscriptions.ContainsKey(eventName))
            {
                // Iterates a copy so subscribers may subscribe or unsubscribe while handling the
                // event.
                List<ISubscriber> subscribers = new List<ISubscriber>(subscriptions[eventName]);
                for (int i = 0; i < subscribers.Count; i++)
                {
                    subscribers[i].PushEvent(eventName);
                }
            }
        }
    }
}
