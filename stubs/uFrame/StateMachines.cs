// Stand-in for uFrame MVVM 1.6 (uFrame.MVVM.StateMachines): state machines held as observable State properties.
using System.Collections.Generic;
using uFrame.MVVM.ViewModels;

namespace uFrame.MVVM.StateMachines {
    public class StateMachine : P<State> {
        readonly List<State> states = new List<State>();
        readonly List<StateTransition> transitions = new List<StateTransition>();

        public StateMachine(ViewModel vm, string propertyName) : base(vm, propertyName) {
            Compose(states);
            Value = StartState;
        }

        public virtual State StartState { get { return states.Count > 0 ? states[0] : null; } }
        public List<StateTransition> Transitions { get { return transitions; } }

        public virtual void Compose(List<State> states) { }

        public void SetState(string stateName) {
            var state = states.Find(s => s.Name == stateName);
            if (state != null) Value = state;
        }
    }

    public abstract class State {
        readonly Dictionary<StateMachineTrigger, StateTransition> triggers = new Dictionary<StateMachineTrigger, StateTransition>();

        public abstract string Name { get; }
        public StateMachine StateMachine { get; set; }

        public void AddTrigger(StateMachineTrigger trigger, StateTransition transition) {
            triggers[trigger] = transition;
        }

        internal void Trigger(StateMachineTrigger trigger) {
            StateTransition transition;
            if (triggers.TryGetValue(trigger, out transition)) Transition(transition);
        }

        public void Transition(StateTransition transition) {
            if (transition == null || StateMachine == null || StateMachine.Value != this) return;
            StateMachine.Value = transition.To;
        }
    }

    public class StateTransition {
        /// <summary>
        /// Only the target is kept and the name and source state are dropped; uFrame's
        /// StateTransition also exposes Name and From.
        /// </summary>
        public StateTransition(string name, State from, State to) { To = to; }

        public State To { get; private set; }
    }

    public class StateMachineTrigger {
        public StateMachineTrigger(StateMachine stateMachine, string name) {
            StateMachine = stateMachine;
        }

        public StateMachine StateMachine { get; private set; }

        public void OnNext(bool value) {
            var current = StateMachine.Value;
            if (value && current != null) current.Trigger(this);
        }

        public void AddComputer(P<bool> property) {
            property.Subscribe(v => OnNext(v));
        }
    }
}
