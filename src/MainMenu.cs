/*
 * Main menu state, named MainMenu, with outgoing transitions StartNewGame, OpenSettings and
 * OpenStats. Each is stored in a backing field and fired through Transition by a matching private
 * helper.
 */
using Invert.StateMachine;
using UnityEngine;

// This is custom state code for the 'MainMenu' state
public partial class MainMenu : State
{
	private StateTransition _StartNewGame;
	
	private StateTransition _OpenSettings;
	
	private StateTransition _OpenStats;
	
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
	
	public virtual StateTransition OpenSettings
	{
		get
		{
			return this._OpenSettings;
		}
		set
		{
			this._OpenSettings = value;
		}
	}
	
	public virtual StateTransition OpenStats
	{
		get
		{
			return this._OpenStats;
		}
		set
		{
			this._OpenStats = value;
		}
	}
	
	public override string Name
	{
		get
		{
			return "MainMenu";
		}
	}
	
	/// <summary>
	/// Each helper passes whatever the property holds at that moment, so reassigning a transition
	/// later changes where the helper leads.
	/// </summary>
	private void StartNewGameTransition()
	{
		this.Transition(this.StartNewGame);
	}
	
	private void OpenSettingsTransition()
	{
		this.Transition(this.OpenSettings);
	}
	
	private void OpenStatsTransition()
	{
		this.Transition(this.OpenStats);
	}
}
