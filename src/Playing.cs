/*
 * Playing state, which BubbleView checks before timing bubbles in the game-over zone. It holds
 * PauseGame and EndGame transitions, each fired through Transition by a private helper.
 */
using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'Playing' state
public partial class Playing : State
{
	private StateTransition _PauseGame;
	
	private StateTransition _EndGame;
	
	public virtual StateTransition PauseGame
	{
		get
		{
			return this._PauseGame;
		}
		set
		{
			this._PauseGame = value;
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
			return "Playing";
		}
	}
	
	private void PauseGameTransition()
	{
		this.Transition(this.PauseGame);
	}
	
	private void EndGameTransition()
	{
		this.Transition(this.EndGame);
	}
}
