/*
 * Builds the game's state machine for one view model property: eight states and thirteen
 * transitions, each a name with a source and a target state. The controller's commands call
 * Transition by name, so a name works only from a state that holds it; EndGame, for example,
 * leaves Playing or Paused but not MainMenu.
 */
using System.Collections.Generic;
using Invert.StateMachine;

/// <summary>
/// Generated base of the game's state machine: its eight states, MainMenu first, and the
/// transitions between them.
/// </summary>
public class BubblePopGameStateBase : StateMachine
{
	public BubblePopGameStateBase(ViewModel vm, string propertyName) : base(vm, propertyName)
	{
	}

	protected override void Compose(List<State> states)
	{
		base.Compose(states);
		var mainMenu = new MainMenu();
		var settings = new Settings();
		var stats = new Stats();
		var playing = new Playing();
		var paused = new Paused();
		var gameOver = new GameOver();
		var settingsSocial = new SettingsSocial();
		var gameOverSocial = new GameOverSocial();
		// StartNewGame exists on both MainMenu and GameOver, so Play on the menu and Retry after a
		// round both reach Playing.
		mainMenu.StartNewGame = new StateTransition("StartNewGame", mainMenu, playing);
		mainMenu.OpenSettings = new StateTransition("OpenSettings", mainMenu, settings);
		mainMenu.OpenStats = new StateTransition("OpenStats", mainMenu, stats);
		settings.OpenMenu = new StateTransition("OpenMenu", settings, mainMenu);
		settings.SocialSettings = new StateTransition("SocialSettings", settings, settingsSocial);
		stats.OpenMenu = new StateTransition("OpenMenu", stats, mainMenu);
		playing.PauseGame = new StateTransition("PauseGame", playing, paused);
		playing.EndGame = new StateTransition("EndGame", playing, gameOver);
		paused.ResumeGame = new StateTransition("ResumeGame", paused, playing);
		paused.EndGame = new StateTransition("EndGame", paused, gameOver);
		gameOver.StartNewGame = new StateTransition("StartNewGame", gameOver, playing);
		gameOver.OpenMenu = new StateTransition("OpenMenu", gameOver, mainMenu);
		gameOver.SocialGameOver = new StateTransition("SocialGameOver", gameOver, gameOverSocial);
		// The list order puts MainMenu first; SettingsSocial and GameOverSocial can be entered but
		// have no transitions out of them.
		states.AddRange(new State[] { mainMenu, settings, stats, playing, paused, gameOver, settingsSocial, gameOverSocial });
	}
}
