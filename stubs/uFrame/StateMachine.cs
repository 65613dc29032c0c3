// Stand-in for the uFrame state machines (Invert.StateMachine): states, named transitions and a
// machine that is itself the view model property holding the current state, written from the
// game's states. Not uFrame's code.
using System.Collections.Generic;
using System.Linq;
using Invert.MVVM;

namespace Invert.StateMachine
{
	public abstract class State
	{
		internal readonly List<StateTransition> Transitions = new List<StateTransition>();

		public abstract string Name { get; }

		public StateMachine StateMachine { get; internal set; }

		public void Transition(StateTransition transition)
		{
			StateMachine.Transition(transition);
		}
	}

	/// <summary>A named way from one state to another; it is one of its From state's transitions.</summary>
	public class StateTransition
	{
		public StateTransition(string name, State from, State to)
		{
			Name = name;
			From = from;
			To = to;
			from.Transitions.Add(this);
		}

		public string Name { get; }
		public State From { get; }
		public State To { get; }
	}

	public class StateMachine : P<State>
	{
		private readonly List<State> states = new List<State>();

		/// <summary>Composes the states and starts in the first.</summary>
		public StateMachine(ViewModel owner, string propertyName) : base(owner, propertyName)
		{
			Compose(states);
			foreach (var state in states) state.StateMachine = this;
			Value = states.First();
		}

		protected virtual void Compose(List<State> states)
		{
		}

		/// <summary>Takes the transition when the machine is in its From state.</summary>
		public void Transition(StateTransition transition)
		{
			if (transition != null && transition.From == Value) Value = transition.To;
		}

		/// <summary>Takes the current state's transition of that name; false when it has none.</summary>
		public bool Transition(string name)
		{
			var transition = Value.Transitions.FirstOrDefault(t => t.Name == name);
			Transition(transition);
			return transition != null;
		}

		public void SetState(string stateName)
		{
			Value = states.First(s => s.Name == stateName);
		}
	}
}
