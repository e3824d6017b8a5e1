/*
 * Event-driven finite state machine base. Subclasses build states, the initial state, transitions
 * and event subscriptions in four overrides, which Start calls in that order. Events reach
 * PushEvent either straight from code or from the MessageDispatcher after SubscribeToEvent. The
 * first transition that matches the active state and the event is taken, calling OnLeave on the
 * old state before OnEnter on the new one. Unity's Update and FixedUpdate go to the active state.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Messaging;

namespace Automata
{
    /// <summary>
    /// Generic state machine for handling various tasks correlated with events
    /// </summary>
    public abstract class StateMachine : MonoBehaviour, ISubscriber
    {
        /// <summary>
        /// Struct for holding the 3-state transition triple.
        /// </summary>
        public struct Transition
        {
            public State fromState;
            public State toState;
            public GameEvent.EventNames eventName;

            public Transition(State fromState, State toState, GameEvent.EventNames eventName)
            {
                this.fromState = fromState;
                this.toState = toState;
                this.eventName = eventName;
            }
        }

        protected State activeState;
        protected State nextState;
        public State previousState;
        public bool isLogging;
        private State initialState;
        private List<State> states;
        protected List<Transition> transitions;
        protected Queue<GameEvent.EventNames> eventQueue;

        protected abstract void SetStates();
        protected abstract void SetInitialState();
        protected abstract void SetTransitions();
        protected abstract void SetSubscriptions();

        protected State InitialState
        {
            get { return initialState; }
            set
            {
                // Setting the initial state also makes it active.
                activeState = initialState = value;
            }
           
        }

        /// <summary>
        /// Subclasses overriding Awake must call this first, or SetTransitions finds no list to add
        /// to.
        /// </summary>
        protected virtual void Awake()
        {
            eventQueue = new Queue<GameEvent.EventNames>();            
            transitions = new List<Transition>();
        }

        protected virtual void Start ()
        {
            SetStates();
            SetInitialState();                        
            SetTransitions();
            // Registered as a listener before any subscription, and subscriptions are made only
            // after the initial state has entered.
            MessageDispatcher.Instance.AddListener(this);
            activeState = initialState;
            if (initialState != null)
            {
                // __NONE_ marks entry without a triggering event.
                initialState.OnEnter(GameEvent.EventNames.__NONE_);
            }
            else
            {
                Debug.LogWarning("The state machine " + name + " does not have an initial state.");
            }
            SetSubscriptions();
        }

        public Transition AddTransition(State fromState, State toState, GameEvent.EventNames eventName)
        {
            Transition transition = new Transition(fromState, toState, eventName);
            transitions.Add(transition);
            return transition;
        }

        public void RemoveTransition(Transition transition)
        {
            // Transition is a struct, so this removes the first entry with equal fields, not a
            // specific registered instance.
            transitions.Remove(transition);
        }

        /// <summary>
        /// Passes an event to the state machine; if the active state has a transition
        /// for that event, the state machine moves to the transition's target state.
        /// </summary>
        public virtual void PushEvent(GameEvent.EventNames eventName)
        {
            OnEvent(eventName);
        }

        public virtual void Update()
        {
            if (activeState != null)
            {
                activeState.Update();
            }
        }

        public virtual void FixedUpdate()
        {
            if(activeState != null)
            {
                activeState.FixedUpdate();
            }
        }

        private void OnEvent(GameEvent.EventNames eventName)
        {
            for (int i = 0; i < transitions.Count; i++)
            {
                // Events with no transition from the active state are ignored.
                if (transitions[i].fromState == activeState)
                {
                    if (transitions[i].eventName == eventName)
                    {
                        previousState = activeState;
                        nextState = transitions[i].toState;
                        // previousState holds the state being left; activeState changes between
                        // OnLeave and OnEnter, so OnEnter runs with the new state already active.
                        previousState.OnLeave(eventName);
                        activeState = nextState;
                        nextState.OnEnter(eventName);
                        // Stops at the first match; transitions added earlier take precedence.
                        break;
                    }                    
                }
            }
        }

        public void AddState(State state)
        {
            state.SetStateMachine(this);
        }

        public void SubscribeToEvent(GameEvent.EventNames eventName)
        {
            MessageDispatcher.Instance.Subscribe(this, eventName);
        }

        public void DispatchEvent(GameEvent.EventNames eventName, float delay = -1)
        {
            MessageDispatcher.Instance.DispatchEvent(eventName, delay);
        }

        public void Unsubscribe(GameEvent.EventNames eventName)
        {
            MessageDispatcher.Instance.Unsubscribe(this, eventName);
        }
    }
}
