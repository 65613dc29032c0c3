// The bubble game's scene, built as its scene file would hold it: the camera, the scene manager,
// the game view with its six displays, the bubble and pop effect prefabs, the top wall, the
// Ceiling under it, the DeathBubbleKiller above it and a wall along each side. The art is blank
// placeholders.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UFrame.BubblePop;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds the bubble game's scene and drives its buttons from typed words. Load makes every object
/// and display, WireButtons ties each word to a command and its buttons, and Run clicks only when
/// one of those buttons is on screen. Screen then prints the state, the shown texts, the bubbles,
/// the pops and the sound.
/// </summary>
public class GameScene : HostScene
{
	public BubblePopGameView View;
	public BubblePopGameCommands Buttons;
	public AudioSource Audio;
	public NativeShare Share;

	public BubblePopGameViewModel Game { get { return View.BubblePopGame; } }

	/// <summary>
	/// Keyed by command word: click is the BubblePopGameCommands method to run, and buttons are the
	/// elements that show it. An empty array, as for popsound, means the word needs no button on
	/// screen.
	/// </summary>
	private Dictionary<string, (Action click, Transform[] buttons)> buttonCommands;

	public override string Help { get { return string.Join(", ", buttonCommands.Keys) + ", " + Commands; } }

	/// <summary>The buttons' commands, each run through BubblePopGameCommands as the scene's buttons do, and the buttons that show it.</summary>
	private void WireButtons()
	{
		var v = View;
		// The arrays copy the Transforms the view holds at this moment, so this must run after
		// Load has made every element; called any earlier, they would hold nulls.
		buttonCommands = new Dictionary<string, (Action, Transform[])>
		{
			{ "play", (Buttons.ExecutePlayGame, new[] { v.MenuButton1, v.GameOverRetry }) }, { "pause", (Buttons.ExecutePauseGame, new[] { v.PlayingPause }) },
			{ "continue", (Buttons.ExecuteContinueGame, new[] { v.PausedResume }) }, { "gameover", (Buttons.ExecuteGameOver, new[] { v.PausedQuit }) },
			{ "settings", (Buttons.ExecuteSettings, new[] { v.MenuButton2 }) }, { "stats", (Buttons.ExecuteStats, new[] { v.MenuButton3 }) },
			{ "menu", (Buttons.ExecuteMainMenu, new[] { v.GameOverMainMenu, v.SettingsMenu, v.StatsMainMenu }) },
			{ "sound", (Buttons.ExecuteSoundSwitch, new[] { v.SettingsSound }) }, { "share", (Buttons.ExecuteSocialPost, new[] { v.GameOverSocial, v.StatsSocial }) },
			{ "popsound", (Buttons.ExecutePopSound, new Transform[0]) },
		};
	}

	public static GameScene Load()
	{
		var scene = new GameScene();
		var camera = Make("Main Camera");
		camera.transform.localPosition = new Vector3(0, 0, -10);
		// This grey matches none of the six colours Name knows, so the background prints as a raw
		// colour until something sets one of them.
		camera.AddComponent<Camera>().backgroundColor = new Color(0.95f, 0.95f, 0.95f);
		var effects = Make("CFX_SpawnSystem");
		// GetNextObject reads the instance that this component's Awake stores, so this object has
		// to exist before any effect is requested.
		effects.AddComponent<CFX_SpawnSystem>();

		var bubble = Make("Bubble", null, 0, -20);
		var bubbleView = bubble.AddComponent<BubbleView>();
		bubbleView.Bubble1Material = new Sprite { name = "Bubble1" };
		bubbleView.Bubble2Material = new Sprite { name = "Bubble2" };
		bubbleView.Bubble3Material = new Sprite { name = "Bubble3" };
		bubbleView.BombMaterial = new Sprite { name = "Bomb" };
		bubbleView.PainterMaterial = new Sprite { name = "Painter" };
		bubbleView.DeathMaterial = new Sprite { name = "Death" };
		bubbleView.TimeMaterial = new Sprite { name = "Time" };
		bubble.AddComponent<SpriteRenderer>();
		bubble.AddComponent<Rigidbody2D>().gravityScale = -0.1f;
		bubble.AddComponent<CircleCollider2D>();
		var manager = Make("SceneManager");
		manager.AddComponent<BubblePopSceneManagerBase>().ViewPrefabs.Add(bubble);

		var effect = Make("BubblePopEffect");
		effect.AddComponent<Renderer>();
		effect.AddComponent<ComboTextEffect>();
		// Pops takes the Text from each ComboTextEffect's object or its children, which is why the
		// combo text sits on this child.
		Make("ComboText", effect.transform).AddComponent<Text>();

		var wall = Make("Wall", null, 0, 5.25f);
		wall.layer = 9;
		wall.AddComponent<BoxCollider2D>().size = new Vector2(20, 0.5f);
		// The Ceiling trigger spans y 4.85 to 5.0, directly under the wall, whose bottom face is
		// at 5.0.
		var ceiling = Make("Ceiling", null, 0, 4.925f);
		ceiling.layer = 9;
		var ceilingZone = ceiling.AddComponent<BoxCollider2D>();
		ceilingZone.size = new Vector2(20, 0.15f);
		ceilingZone.isTrigger = true;
		// This trigger spans y 5.75 to 6.75, wholly above the wall's top face at 5.5.
		var killer = Make("DeathBubbleKiller", null, 0, 6.25f);
		var killZone = killer.AddComponent<BoxCollider2D>();
		killZone.size = new Vector2(20, 1);
		killZone.isTrigger = true;
		killer.AddComponent<DeathBubbleKiller>();
		// Side walls 0.5 wide, centred at ±3.25, put their inner faces at ±3, which is the view's
		// half width (5 × 480 / 800).
		var left = Make("Left Wall", null, -3.25f, 0);
		left.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 20);
		var right = Make("Right Wall", null, 3.25f, 0);
		right.AddComponent<BoxCollider2D>().size = new Vector2(0.5f, 20);

		// BubbleGameSounds uses GetComponent on its own object to find BubblePopGameViewBase and
		// AudioSource, so the view, the sounds and the audio source must all sit on this one
		// object.
		var game = Make("BubblePopGame");
		var view = scene.View = game.AddComponent<BubblePopGameView>();
		scene.Buttons = game.AddComponent<BubblePopGameCommands>();
		scene.Share = game.AddComponent<NativeShare>();
		game.AddComponent<BubbleGameSounds>().PopClip = new AudioClip { name = "Pop" };
		scene.Audio = game.AddComponent<AudioSource>();
		view._SpawnSpeed = 1;
		view._BubbleDiam1 = 0.6f;
		view._BubbleDiam2 = 0.8f;
		view._BubbleDiam3 = 1.0f;
		view._BubblesContainer = Make("Bubbles", game.transform).transform;
		view.BubblePopEffect = effect;
		view.BubbleEffect1 = new Texture { name = "BubbleEffect1" };
		view.BubbleEffect2 = new Texture { name = "BubbleEffect2" };
		view.BubbleEffect3 = new Texture { name = "BubbleEffect3" };
		view.BubbleEffect4 = new Texture { name = "BubbleEffect4" };
		view.BubbleEffect5 = new Texture { name = "BubbleEffect5" };
		view.BubbleEffect6 = new Texture { name = "BubbleEffect6" };
		view.BubbleEffect7 = new Texture { name = "BubbleEffect7" };
		view.BGColor1 = new Color(1, 0.85f, 0.85f);
		view.BGColor2 = new Color(0.85f, 1, 0.85f);
		view.BGColor3 = new Color(0.85f, 0.85f, 1);
		// Each score colour doubles as its effect colour; Name knows only the ScoreColor names.
		view.ScoreColor1 = view.EffectScoreColor1 = new Color(0.8f, 0.1f, 0.1f);
		view.ScoreColor2 = view.EffectScoreColor2 = new Color(0.1f, 0.6f, 0.1f);
		view.ScoreColor3 = view.EffectScoreColor3 = new Color(0.1f, 0.1f, 0.8f);

		// Displays hang under the game object and elements under their display, so an element is
		// active in the hierarchy only while its display is active.
		var menu = view._MenuDisplay = Make("Menu", game.transform).transform;
		view.MenuTitle = Element("MenuTitle", menu, 0, 2.5f, "Pop the bubbles");
		view.MenuButton1 = Element("MenuButton1", menu, 0, 0.5f, "Play");
		view.MenuButton2 = Element("MenuButton2", menu, 0, -1, "Settings");
		view.MenuButton3 = Element("MenuButton3", menu, 0, -2.5f, "Stats");
		var over = view._GameOverDisplay = Make("GameOver", game.transform).transform;
		// Empty text elements hand their Text to the view field named in the lambda.
		view.GameOverScoreText = Element("GameOverScoreText", over, 0, 3, "", t => view.scoreGameOverText = t);
		view.GameOverTopScore = Element("GameOverTopScore", over, 0, 2, "", t => view.topScoreGameOverText = t);
		view.GameOverCombo = Element("GameOverCombo", over, 0, 1, "", t => view.topComboGameOverText = t);
		view.GameOverTime = Element("GameOverTime", over, 0, 0, "", t => view.topTimeGameOverText = t);
		view.GameOverSocial = Element("GameOverSocial", over, -1.5f, -2, "Share");
		view.GameOverRetry = Element("GameOverRetry", over, 0, -2, "Retry");
		view.GameOverMainMenu = Element("GameOverMainMenu", over, 1.5f, -2, "Menu");
		var pause = view._PauseDisplay = Make("Pause", game.transform).transform;
		view.PausedScoreText = Element("PausedScoreText", pause, 0, 2, "", t => view.scorePausedText = t);
		view.PausedResume = Element("PausedResume", pause, 0, 0, "Resume");
		view.PausedQuit = Element("PausedQuit", pause, 0, -1.5f, "Quit");
		var play = view._PlayDisplay = Make("Play", game.transform).transform;
		view.PlayingPause = Element("PlayingPause", play, -2.4f, 4.3f, "Pause");
		view.PlayingScoreText = Element("PlayingScoreText", play, 0, 4.3f, "", t => view.scorePlayingText = t);
		var settings = view._SettingsDisplay = Make("Settings", game.transform).transform;
		view.SettingsSound = Element("SettingsSound", settings, 0, 1, "Sound");
		// Both labels sit on SettingsSound at its own position. The off label starts hidden, and
		// Screen reports the sound as on while the on label is active.
		view.SoundOnBack = Element("SoundOnBack", view.SettingsSound, 0, 0, "on");
		view.SoundOffBack = Element("SoundOffBack", view.SettingsSound, 0, 0, "off");
		view.SoundOffBack.gameObject.SetActive(false);
		view.SettingsMenu = Element("SettingsMenu", settings, 0, -1, "Menu");
		var stats = view._StatsDisplay = Make("Stats", game.transform).transform;
		view.StatsTopScore = Element("StatsTopScore", stats, 0, 2, "", t => view.topScoreStatsText = t);
		view.StatsCombo = Element("StatsCombo", stats, 0, 1, "", t => view.topComboStatsText = t);
		view.StatsTime = Element("StatsTime", stats, 0, 0, "", t => view.topTimeStatsText = t);
		view.StatsSocial = Element("StatsSocial", stats, -1, -2, "Share");
		view.StatsMainMenu = Element("StatsMainMenu", stats, 1, -2, "Menu");
		// Only Menu stays active, so the first screen shows display: Menu, and only play,
		// settings, stats and popsound pass Run's button check.
		foreach (var display in new[] { over, pause, play, settings, stats }) display.gameObject.SetActive(false);
		scene.WireButtons();

		// Nine top-level objects are passed to Player.Load; the Bubble and BubblePopEffect
		// templates, though also made at the top level, are not among them.
		Player.Load(camera, effects, manager, wall, ceiling, killer, left, right, game);
		return scene;
	}

	/// <summary>An element of a display, with its text.</summary>
	private static Transform Element(string name, Transform display, float x, float y, string text, Action<Text> use = null)
	{
		// x and y are local to the display. Every display sits at the game object's origin, so
		// these are world positions, except under SettingsSound, which lifts its labels to (0, 1).
		var element = Make(name, display, x, y);
		var label = element.AddComponent<Text>();
		label.text = text;
		use?.Invoke(label);
		return element.transform;
	}

	/// <summary>
	/// Words that are not button words fall through to the base commands. A button word whose
	/// buttons are all hidden prints a note but still returns true, so the host prints the screen
	/// rather than the help; pause at the menu is one example, since the Play display is inactive.
	/// </summary>
	public override bool Run(string line)
	{
		if (!buttonCommands.TryGetValue(line, out var button)) return base.Run(line);
		// activeInHierarchy counts a button only while it and every parent, its display included,
		// are active.
		if (button.buttons.Length > 0 && !button.buttons.Any(b => b.gameObject.activeInHierarchy))
			Console.WriteLine(line + ": its button is not on screen");
		else
		{
			Player.Click(button.click);
			Player.Frame(1 / 60f);
		}
		return true;
	}

	/// <summary>The displays shown now.</summary>
	public IEnumerable<Transform> Shown
	{
		// Displays are tested with activeSelf in a fixed order (Menu, GameOver, Pause, Play,
		// Settings, Stats), and Screen lists them in that order.
		get { return new[] { View._MenuDisplay, View._GameOverDisplay, View._PauseDisplay, View._PlayDisplay, View._SettingsDisplay, View._StatsDisplay }.Where(d => d.gameObject.activeSelf); }
	}

	/// <summary>The texts shown on a display, each after its element's name.</summary>
	public static IEnumerable<string> Texts(Transform display)
	{
		// Keeps the display and anything below it that is active in the hierarchy and has a Text;
		// the display itself has none. At start this yields MenuTitle: Pop the bubbles,
		// MenuButton1: Play and so on, while a hidden SoundOffBack is left out.
		return new[] { display }.Concat(Below(display)).Where(t => t.gameObject.activeInHierarchy && t.GetComponent<Text>() != null).Select(t => t.name + ": " + t.GetComponent<Text>().text);
	}

	/// <summary>Everything under t, depth first.</summary>
	public static IEnumerable<Transform> Below(Transform t)
	{
		// Each child comes before its own subtree, so the labels under SettingsSound follow it
		// directly; a transform with no children yields nothing.
		for (var i = 0; i < t.childCount; i++)
		{
			yield return t.GetChild(i);
			foreach (var below in Below(t.GetChild(i))) yield return below;
		}
	}

	/// <summary>The pop effects showing a text.</summary>
	public static IEnumerable<Text> Pops
	{
		get { return UnityEngine.Object.FindObjectsOfType<ComboTextEffect>().Select(e => e.gameObject.GetComponentInChildren<Text>()).Where(t => t.enabled && t.fontSize > 0); }
	}

	public override string Screen()
	{
		var screen = new StringBuilder();
		// DefaultIfEmpty makes the display list read none when every display is hidden.
		screen.AppendLine("state: " + Game.GameState.Name + "   display: " + string.Join(", ", Shown.Select(d => d.name).DefaultIfEmpty("none")));
		foreach (var display in Shown) screen.AppendLine("  " + string.Join("   ", Texts(display)));
		var background = Camera.main.backgroundColor;
		screen.AppendLine("background: " + Name(background) + "   score colour: " + Name(View.scorePlayingText.tint));
		// A new bubble of diameter 0.8 starts at y -5.4, its radius below the view's bottom. It
		// prints at pixel y -32, since ((-5.4 / 5) + 1) / 2 × 800 = -32.
		foreach (var bubble in Below(View._BubblesContainer).Select(t => t.GetComponent<BubbleView>()).Where(b => b != null))
			screen.AppendLine("  bubble " + bubble.Bubble.Type + " " + bubble.Bubble.Diameter.ToString("F1") + " at " + Pixel(bubble.transform.position));
		foreach (var text in Pops)
			screen.AppendLine("  pop +" + text.text + " at " + Pixel(text.transform.position));
		screen.Append("sound: " + (View.SoundOnBack.gameObject.activeSelf ? "on" : "off") + "   sounds played: " + Audio.PlayCount);
		if (Share.SharedText != null) screen.Append("\nshared: " + Share.SharedText);
		if (Application.HasQuit) screen.Append("\nquit");
		return screen.ToString();
	}

	/// <summary>
	/// Looks the colour up among the view's three background and three score colours by exact
	/// Equals, and falls back to the colour's own text. A tint caught partway through a
	/// CrossFadeColor fade matches none of them and prints raw.
	/// </summary>
	private string Name(Color colour)
	{
		var names = new Dictionary<string, Color>
		{
			{ "BGColor1", View.BGColor1 }, { "BGColor2", View.BGColor2 }, { "BGColor3", View.BGColor3 },
			{ "ScoreColor1", View.ScoreColor1 }, { "ScoreColor2", View.ScoreColor2 }, { "ScoreColor3", View.ScoreColor3 },
		};
		return names.Where(n => n.Value.Equals(colour)).Select(n => n.Key).FirstOrDefault() ?? colour.ToString();
	}
}
