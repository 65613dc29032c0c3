/*
 * Game-over state of the game state machine. It reports the name GameOver and holds three outgoing
 * transitions, each settable from outside. Each transition has a private helper that passes it to
 * Transition.
 */
using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'GameOver' state
public partial class GameOver : State
{
	private StateTransition _StartNewGame;
	
	private StateTransition _OpenMenu;
	
	private StateTransition _SocialGameOver;
	
	public virtual StateTransition StartNewGame
	{
		get
		{
			return this._StartNewGame;
		}
		set
		{
			this._StartNewGame = value;
		}
	}
	
	public virtual StateTransition OpenMenu
	{
		get
		{
			return this._OpenMenu;
		}
		set
		{
			this._OpenMenu = value;
		}
	}
	
	public virtual StateTransition SocialGameOver
	{
		get
		{
			return this._SocialGameOver;
		}
		set
		{
			this._SocialGameOver = value;
		}
	}
	
	public override string Name
	{
		get
		{
			return "GameOver";
		}
	}
	
	/// <summary>
	/// The helper reads the property rather than the field, so an override of StartNewGame decides
	/// where it leads.
	/// </summary>
	private void StartNewGameTransition()
	{
		this.Transition(this.StartNewGame);
	}
	
	private void OpenMenuTransition()
	{
		this.Transition(this.OpenMenu);
	}
	
	private void SocialGameOverTransition()
	{
		this.Transition(this.SocialGameOver);
	}
}
