/*
 * Drives the bubble game through its scene host: each test loads a fresh scene with the random
 * seed fixed, sends text commands through Run ("play", "wait 0.5", "tap x y" and so on), then
 * checks the view model, the displays shown, the audio play count and the screen text. The helpers
 * build on each other: PlayAlone starts a round, Spawn adds a bubble of a chosen type at a chosen
 * point, ViewOf finds that bubble's view, and Tap turns a world point into a screen tap.
 * Camera.main, GameManager.Container and Application.HasQuit are shared statics, so test
 * parallelization is turned off for the assembly.
 */
using System.Linq;
using Invert.Serialization;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The bubble game, loaded and played through the host's scene and commands.</summary>
public class GameTests
{
	private readonly GameScene scene;

	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a newly loaded scene;
	/// the seed is set before loading, so draws from UnityEngine.Random repeat on every run.
	/// </summary>
	public GameTests()
	{
		UnityEngine.Random.InitState(7);
		scene = GameScene.Load();
	}

	private BubblePopGameViewModel Game { get { return scene.Game; } }

	/// <summary>Starts a round in which no bubble comes by itself.</summary>
	private void PlayAlone()
	{
		scene.Run("play");
		Game.SpawnSpeed = 1000;
		scene.Run("wait 0.5");
	}

	/// <summary>A bubble of the type made by the game's bubble controller, bound to its view after a frame.</summary>
	private BubbleViewModel Spawn(BubbleType type, float x = 0, float y = 0, bool frame = true)
	{
		// Resolving the controller from the game's container gives a bubble made the way the game
		// makes its own, before the test sets its type, size and start.
		var bubble = GameManager.Container.Resolve<BubbleController>().CreateBubble();
		bubble.Type = type;
		bubble.Diameter = 1;
		bubble.startPos = new Vector3(x, y, 0);
		Game.Bubbles.Add(bubble);
		// Passing frame false skips this frame; the pause test uses it for a bubble added just
		// before pausing.
		if (frame) scene.Run("wait 0.02");
		return bubble;
	}

	private BubbleView ViewOf(BubbleViewModel bubble)
	{
		// Searches the bubbles container for the view bound to this model; it gives null once the
		// popped bubble's view is gone, which the pop test checks.
		return GameScene.Below(scene.View._BubblesContainer).Select(t => t.GetComponent<BubbleView>()).FirstOrDefault(v => v != null && v.Bubble == bubble);
	}

	private void Tap(Vector3 world)
	{
		var pixel = Camera.main.WorldToScreenPoint(world);
		// Run returns true for the tap even when nothing is hit, as the pause-square test shows,
		// so this checks only that the host took the command.
		Assert.True(scene.Run("tap " + pixel.x + " " + pixel.y));
	}

	private void Tap(BubbleViewModel bubble)
	{
		Tap(ViewOf(bubble).transform.position);
	}

	private string[] Shown()
	{
		return scene.Shown.Select(d => d.name).ToArray();
	}

	[Fact]
	public void StartShowsTheMenu()
	{
		Assert.Equal("MainMenu", Game.GameState.Name);
		Assert.Equal(new[] { "Menu" }, Shown());
		Assert.Contains("MenuButton1: Play", GameScene.Texts(scene.View._MenuDisplay));
		Assert.Contains("state: MainMenu", scene.Screen());
	}

	[Fact]
	public void PlayShowsThePlayDisplayRunsTheClockAndSpawnsRisingBubbles()
	{
		scene.Run("play");
		scene.Run("wait 3.5");
		Assert.Equal(new[] { "Play" }, Shown());
		// The clock runs from the play command, so 3.5 seconds of waiting reads between 3.4 and
		// 3.6.
		Assert.InRange(Game.Time, 3.4f, 3.6f);
		Assert.Equal(3, Game.Bubbles.Count());
		var first = ViewOf(Game.Bubbles.First());
		var y = first.transform.position.y;
		scene.Run("wait 0.5");
		Assert.True(first.transform.position.y > y);
		// Passes only when the first bubble's diameter is exactly one of the three sizes.
		Assert.Contains(new[] { 0.6f, 0.8f, 1.0f }, d => d == Game.Bubbles.First().Diameter);
	}

	[Fact]
	public void TapPopsTheBubbleForScoreAndTintsBackgroundAndScore()
	{
		PlayAlone();
		var bubble = Spawn(BubbleType.Color2);
		// The count is taken after spawning, so the later check isolates the one sound made by the
		// pop.
		var sounds = scene.Audio.PlayCount;
		Tap(bubble);
		Assert.Equal(1, Game.Score);
		Assert.Empty(Game.Bubbles);
		Assert.Null(ViewOf(bubble));
		Assert.Equal(sounds + 1, scene.Audio.PlayCount);
		// The background takes the second colour at once, while the score tint is checked only
		// after a second's wait.
		Assert.Equal(scene.View.BGColor2, Camera.main.backgroundColor);
		Assert.Equal("1", scene.View.scorePlayingText.text);
		scene.Run("wait 1");
		Assert.Equal(scene.View.ScoreColor2, scene.View.scorePlayingText.tint);
		Assert.Contains(Object.FindObjectsOfType<Renderer>(), r => r.material.mainTexture == scene.View.BubbleEffect2);
	}

	[Fact]
	public void PauseFreezesEveryBubbleAndContinueGivesItsMotionBack()
	{
		PlayAlone();
		var view = ViewOf(Spawn(BubbleType.Color1));
		scene.Run("wait 0.5");
		var body = view.GetComponent<Rigidbody2D>();
		// The velocity is read after half a second of rising, so it holds real motion for continue
		// to give back.
		var velocity = body.velocity;
		var late = ViewOf(Spawn(BubbleType.Color2, 1, 0, false));
		scene.Run("pause");
		var at = view.transform.position;
		var lateAt = late.transform.position;
		scene.Run("wait 1");
		Assert.Equal("Paused", Game.GameState.Name);
		Assert.Equal(new[] { "Pause" }, Shown());
		Assert.True(body.isKinematic);
		Assert.Equal(at.y, view.transform.position.y);
		// The late bubble had no frame before the pause, so its whole position must stay put; the
		// first bubble is checked only on y.
		Assert.Equal(lateAt, late.transform.position);
		var time = Game.Time;
		scene.Run("continue");
		// Continue brings back the stored velocity exactly, not a new one.
		Assert.Equal(velocity.x, body.velocity.x);
		scene.Run("wait 0.5");
		Assert.True(view.transform.position.y > at.y);
		Assert.True(late.transform.position.y > lateAt.y);
		Assert.True(Game.Time > time);
	}

	[Fact]
	public void ABubbleHeldUnderTheWallEndsTheRoundWithTheTops()
	{
		PlayAlone();
		Tap(Spawn(BubbleType.Color1));
		// The tapped bubble gives a score of 1, so the top score recorded when the round ends is
		// that 1.
		Spawn(BubbleType.Color3, 1, 4);
		var pops = GameScene.Pops.Count();
		scene.Run("wait 3");
		Assert.Equal("Playing", Game.GameState.Name);
		// The round is still on after 3 seconds and over by 5, so the end comes from the bubble
		// staying near the top.
		scene.Run("wait 2");
		Assert.Equal("GameOver", Game.GameState.Name);
		Assert.Empty(Game.Bubbles);
		Assert.Equal(1, Game.TopScore);
		Assert.Equal(Game.Time, Game.TopTime);
		Assert.True(Game.Time > 3.5f);
		Assert.Equal(new[] { "GameOver" }, Shown());
		Assert.Contains("GameOverTopScore: 1", GameScene.Texts(scene.View._GameOverDisplay));
		// Ending the round adds no pop texts.
		Assert.Equal(pops, GameScene.Pops.Count());
	}

	[Fact]
	public void SpecialBubblesRiseThroughTheWallAndPopSilently()
	{
		PlayAlone();
		var bubble = Spawn(BubbleType.Bomb, 0, 4);
		var other = Spawn(BubbleType.Color1, 2, -2);
		var sounds = scene.Audio.PlayCount;
		scene.Run("wait 2");
		// The bomb starting at height 4 is gone within two seconds while the lower colour bubble
		// stays, and score, sounds and state are all unchanged.
		Assert.DoesNotContain(bubble, Game.Bubbles);
		Assert.Contains(other, Game.Bubbles);
		Assert.Equal(BubbleType.Color1, Game.LastBubbleType);
		Assert.Equal(0, Game.Score);
		Assert.Equal(sounds, scene.Audio.PlayCount);
		Assert.Equal("Playing", Game.GameState.Name);
	}

	[Fact]
	public void SettingsSwitchTheSoundOffAndOn()
	{
		scene.Run("settings");
		scene.Run("wait 1");
		Assert.Equal(new[] { "Settings" }, Shown());
		scene.Run("sound");
		// MusicMuted is an int that switches between 1 and 0.
		Assert.Equal(1, Game.MusicMuted);
		Assert.False(scene.View.SoundOnBack.gameObject.activeSelf);
		Assert.True(scene.View.SoundOffBack.gameObject.activeSelf);
		var sounds = scene.Audio.PlayCount;
		scene.Run("popsound");
		Assert.Equal(sounds, scene.Audio.PlayCount);
		scene.Run("sound");
		Assert.Equal(0, Game.MusicMuted);
		Assert.True(scene.View.SoundOnBack.gameObject.activeSelf);
		// Switching the sound back on adds one play to the count by itself.
		Assert.Equal(sounds + 1, scene.Audio.PlayCount);
		scene.Run("menu");
		scene.Run("wait 1");
		Assert.Equal(new[] { "Menu" }, Shown());
	}

	[Fact]
	public void StatsShowTheTopsAndLeadBackToTheMenu()
	{
		Game.TopScore = 12;
		Game.TopCombo = 4;
		Game.TopTime = 90000;
		scene.Run("stats");
		scene.Run("wait 1");
		Assert.Equal(new[] { "Stats" }, Shown());
		// TopTime 90000 seconds is 25 hours and shows as 25:00:00, so the hours do not wrap at 24.
		Assert.Equal(new[] { "StatsTopScore: 12", "StatsCombo: 4", "StatsTime: 25:00:00", "StatsSocial: Share", "StatsMainMenu: Menu" }, GameScene.Texts(scene.View._StatsDisplay));
		scene.Run("menu");
		scene.Run("wait 1");
		Assert.Equal("MainMenu", Game.GameState.Name);
		Assert.Equal(new[] { "Menu" }, Shown());
	}

	[Fact]
	public void ShareHandsTheScoresToTheShareSheetAndKeepsTheState()
	{
		PlayAlone();
		Tap(Spawn(BubbleType.Color1));
		Game.TopScore = 9;
		// GameOver is ignored while playing and only taken from Paused, as the next lines show.
		scene.Run("gameover");
		Assert.Equal("Playing", Game.GameState.Name);
		scene.Run("pause");
		scene.Run("wait 1");
		scene.Run("gameover");
		scene.Run("wait 1");
		scene.Run("share");
		Assert.Equal("GameOver", Game.GameState.Name);
		// The shared text carries both the round's score of 1 and the top score of 9.
		Assert.Contains("1", scene.Share.SharedText);
		Assert.Contains("9", scene.Share.SharedText);
	}

	[Fact]
	public void TheGameOverDisplayPopsSevenSoundsAsItLeaves()
	{
		scene.Run("play");
		scene.Run("wait 1");
		scene.Run("pause");
		scene.Run("wait 1");
		scene.Run("gameover");
		scene.Run("wait 1");
		var sounds = scene.Audio.PlayCount;
		scene.Run("menu");
		scene.Run("wait 1");
		// Leaving the game over display for the menu plays seven sounds.
		Assert.Equal(sounds + 7, scene.Audio.PlayCount);
	}

	[Fact]
	public void PopSoundPlaysThePop()
	{
		var sounds = scene.Audio.PlayCount;
		scene.Run("popsound");
		Assert.Equal(sounds + 1, scene.Audio.PlayCount);
	}

	[Fact]
	public void EscapeQuits()
	{
		scene.Run("back");
		Assert.True(Application.HasQuit);
		Assert.EndsWith("quit", scene.Screen());
	}

	[Fact]
	public void WriteAndReadKeepTheGameAndDeeplyItsBubbles()
	{
		PlayAlone();
		Spawn(BubbleType.Painter, 1, 2);
		Game.Score = 5;
		var deep = new JsonStream(true);
		Game.Write(deep);
		var shallow = new JsonStream(false);
		Game.Write(shallow);
		// A stream that is not deep leaves the bubbles collection out entirely.
		Assert.DoesNotContain("Bubbles", shallow.ToString());

		var copy = new BubblePopGameViewModel();
		copy.Read(new JsonStream(true, deep.ToString()));
		Assert.Equal("Playing", copy.GameState.Name);
		Assert.Equal(5, copy.Score);
		var bubble = Assert.Single(copy.Bubbles);
		Assert.Equal(BubbleType.Painter, bubble.Type);
		Assert.Equal(2, bubble.startPos.y);
		// Reading rebuilds each bubble and links it back to the game that read it.
		Assert.Same(copy, bubble.ParentBubblePopGame);

		copy.Score = 0;
		copy.Read(new JsonStream(false, shallow.ToString()));
		Assert.Equal(5, copy.Score);
		// The shallow read restores the score but leaves the bubble read before in place, neither
		// cleared nor doubled.
		Assert.Single(copy.Bubbles);
	}

	[Fact]
	public void BubblePopGameCommandsRunThePopCommandsThroughTheirView()
	{
		PlayAlone();
		var popped = Spawn(BubbleType.Color3);
		var silent = Spawn(BubbleType.Color1, 1);
		scene.Buttons.ExecutePopBubble(popped);
		scene.Buttons.ExecuteSilentPopBubble(silent);
		Assert.Empty(Game.Bubbles);
		Assert.Equal(1, Game.Score);
		// Only the scored pop sets the last type: the silent pop of Color1 after it leaves Color3.
		Assert.Equal(BubbleType.Color3, Game.LastBubbleType);
	}

	[Fact]
	public void SameColourPopsBuildACombo()
	{
		PlayAlone();
		Tap(Spawn(BubbleType.Color1));
		Tap(Spawn(BubbleType.Color1));
		Assert.Equal(2, Game.Combo);
		// The second pop in a row of the same colour adds 2, so two pops give a score of 3.
		Assert.Equal(3, Game.Score);
		scene.Run("wait 0.1");
		Assert.Contains(GameScene.Pops, t => t.text == "2");
		Tap(Spawn(BubbleType.Time));
		Tap(Spawn(BubbleType.Color1));
		Assert.Equal(3, Game.Combo);
		// The Time pop between two Color1 pops does not break the run: the next Color1 makes the
		// combo 3 and the score goes from 3 to 6.
		Assert.Equal(3, Game.IncScoreBonus);
		Assert.Equal(6, Game.Score);
		Tap(Spawn(BubbleType.Color2));
		Assert.Equal(1, Game.Combo);
		// A new colour restarts the combo at 1 and adds 1, while the top combo keeps 3.
		Assert.Equal(7, Game.Score);
		Assert.Equal(3, Game.TopCombo);
	}

	[Fact]
	public void BombPopsEveryOtherBubbleForNoScore()
	{
		PlayAlone();
		Spawn(BubbleType.Color1, -1);
		Spawn(BubbleType.Death, 1);
		Tap(Spawn(BubbleType.Bomb, 0, -3));
		Assert.Empty(Game.Bubbles);
		// The Death bubble goes with the rest without ending the round, and the bomb scores
		// nothing and shows no pop text.
		Assert.Equal(0, Game.Score);
		Assert.Equal("Playing", Game.GameState.Name);
		Assert.Empty(GameScene.Pops);
	}

	[Fact]
	public void PainterPaintsColourBubblesTheLastPoppedColour()
	{
		PlayAlone();
		Tap(Spawn(BubbleType.Color3));
		var colour = Spawn(BubbleType.Color1, -1);
		var special = Spawn(BubbleType.Time, 1);
		Tap(Spawn(BubbleType.Painter, 0, -3));
		// Only colour bubbles are repainted, taking the colour last popped before the painter; the
		// Time bubble keeps its type.
		Assert.Equal(BubbleType.Color3, colour.Type);
		Assert.Equal(BubbleType.Time, special.Type);
		Assert.Equal(BubbleType.Painter, Game.LastBubbleType);
		// The repainted view shows the third bubble sprite.
		Assert.Equal(ViewOf(colour).Bubble3Material, ViewOf(colour).GetComponent<SpriteRenderer>().sprite);
	}

	[Fact]
	public void TimeHoldsBackTheNextThreeBubbles()
	{
		// This test skips PlayAlone, so bubbles spawn at the normal speed.
		scene.Run("play");
		scene.Run("wait 0.5");
		Tap(Spawn(BubbleType.Time, 0, -3));
		scene.Run("wait 3.2");
		// Right after the Time pop, no bubble comes for 3.2 seconds; one more second brings one.
		Assert.Empty(Game.Bubbles);
		scene.Run("wait 1");
		Assert.Single(Game.Bubbles);
	}

	[Fact]
	public void DeathEndsTheRound()
	{
		PlayAlone();
		Spawn(BubbleType.Color1, 1);
		Tap(Spawn(BubbleType.Death));
		Assert.Equal("GameOver", Game.GameState.Name);
		Assert.Empty(Game.Bubbles);
		// Death records the round's time as the top time.
		Assert.Equal(Game.Time, Game.TopTime);
	}

	[Fact]
	public void TapsInThePauseButtonsSquareOrOnNoBubblePopNothing()
	{
		PlayAlone();
		// The bubble sits half a unit below the pause button, inside the area where taps are
		// ignored.
		var bubble = Spawn(BubbleType.Color1, scene.View.PlayingPause.position.x, scene.View.PlayingPause.position.y - 0.5f);
		var sounds = scene.Audio.PlayCount;
		Tap(bubble);
		// A tap on a point with no bubble also pops nothing.
		Tap(new Vector3(1.5f, -3));
		Assert.Contains(bubble, Game.Bubbles);
		Assert.Equal(0, Game.Score);
		Assert.Equal(sounds, scene.Audio.PlayCount);
	}

	[Fact]
	public void CommandsOutsideTheirStatesChangeNothing()
	{
		var buttons = scene.Buttons;
		// From MainMenu none of these commands changes the state.
		foreach (var command in new System.Action[] { buttons.ExecutePauseGame, buttons.ExecuteContinueGame, buttons.ExecuteGameOver, buttons.ExecuteMainMenu, buttons.ExecuteSocialPost })
		{
			command();
			Assert.Equal("MainMenu", Game.GameState.Name);
		}
		PlayAlone();
		var bubble = Spawn(BubbleType.Color1);
		var sounds = scene.Audio.PlayCount;
		foreach (var command in new System.Action[] { buttons.ExecutePlayGame, buttons.ExecuteContinueGame, buttons.ExecuteSettings, buttons.ExecuteStats, buttons.ExecuteMainMenu })
		{
			command();
			Assert.Equal("Playing", Game.GameState.Name);
		}
		// Running the commands straight on the model, not through the view, changes neither the
		// score nor the sound count.
		Game.SilentPopBubble.Execute(bubble);
		Game.PopBubble.Execute(bubble);
		Assert.Equal(0, Game.Score);
		Assert.Equal(sounds, scene.Audio.PlayCount);
		scene.Run("pause");
		// Play from Paused is ignored, and the clock has run during the round.
		buttons.ExecutePlayGame();
		Assert.Equal("Paused", Game.GameState.Name);
		Assert.True(Game.Time > 0);
	}
}
