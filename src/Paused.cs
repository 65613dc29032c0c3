/*
 * Paused state, named Paused, with ResumeGame and EndGame transitions. Each is fired by a private
 * helper that calls Transition with the property's current value.
 */
using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'Paused' state
public partial class Paused : State
{
	private StateTransition _ResumeGame;
	
	private StateTransition _EndGame;
	
	public virtual StateTransition ResumeGame
	{
		get
		{
			return this._ResumeGame;
		}
		set
		{
			this._ResumeGame = value;
		}
	}
	
	public virtual StateTransition EndGame
	{
		get
		{
			return this._EndGame;
		}
		set
		{
			this._EndGame = value;
		}
	}
	
	public override string Name
	{
		get
		{
			return "Paused";
		}
	}
	
	private void ResumeGameTransition()
	{
		this.Transition(this.ResumeGame);
	}
	
	private void EndGameTransition()
	{
		this.Transition(this.EndGame);
	}
}
