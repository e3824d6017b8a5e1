/*
 * Base class for states of a StateMachine. A state keeps its owning machine, receives OnEnter and
 * OnLeave with the triggering event, and gets Update and FixedUpdate forwarded from the machine
 * while active. Its protected helpers either push an event into the owning machine only, or
 * broadcast it through the dispatcher via the machine.
 */
using Messaging;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Automata
{
    /// <summary>
    /// A component state on a state machine
    /// States can have sub-states (e.g. nested state machines)
    /// Use GameObject-level state machines for intra-component.
    /// 
    /// Use GameController as the machine for inter-component state machines.
    /// </summary>
    public abstract class State
    {   

        protected StateMachine stateMachine;
        private List<State> subStates;
        public State(StateMachine owner)
        {
            stateMachine = owner;
            // ToString gives the type's full name unless overridden.
            Name = ToString();
        }
        public State(StateMachine owner, String name)
        {
            stateMachine = owner;
            Name = name;
        }

        /// <summary>
        /// Leaves stateMachine null until SetStateMachine is called, so the event helpers need that
        /// call first.
        /// </summary>
        public State()
        {
            Name = ToString();
        }

        public string Name { get; set; }

        public void SetStateMachine(StateMachine stateMachine)
        {
            this.stateMachine = stateMachine;
        }

        public virtual void OnEnter(GameEvent.EventNames eventName)
        {           
        }

        public virtual void OnLeave(GameEvent.EventNames eventName)
        {         
        }

        public StateMachine GetStateMachine()
        {
            return stateMachine;
        }

        protected void DispatchEvent(GameEvent.EventNames eventName, float delay = -1)
        {
            stateMachine.DispatchEvent(eventName, delay);
        }

        /// <summary>
        /// Pushes locally first; if the machine also subscribes to the event, the dispatcher
        /// delivers it a second time, which only matters if the new state has a transition for the
        /// same event.
        /// </summary>
        protected void PushAndDispatchEvent(GameEvent.EventNames eventName, float delay = -1)
        {
            stateMachine.PushEvent(eventName);
            stateMachine.DispatchEvent(eventName, delay);
        }

        protected void PushEvent(GameEvent.EventNames eventName)
        {
            stateMachine.PushEvent(eventName);
        }
        
        public virtual void Update()
        {            
        }

        public virtual void LateUpdate()
        {
        }

        public virtual void FixedUpdate()
        {
        }
    }
}
