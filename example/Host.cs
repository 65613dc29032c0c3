// The host program: it does the Unity player's part. It builds a scene as a scene file would hold
// it, activates it, runs one command a line from standard input and prints what the screen shows.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public abstract class HostScene
{
	public const string Commands = "wait S, tap X Y, back, left, right, stop";

	/// <summary>The help line for this scene.</summary>
	public virtual string Help { get { return Commands; } }

	/// <summary>Runs one command line; false when it is not one of the commands.</summary>
	public virtual bool Run(string line)
	{
		var words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		switch (words.FirstOrDefault())
		{
			case "wait":
				if (words.Length != 2 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var seconds)) return false;
				for (var i = 0; i < Math.Round(seconds * 60) && !Application.HasQuit; i++) Player.Frame(1 / 60f);
				return true;
			case "tap":
				if (words.Length != 3 || !float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out var x)
					|| !float.TryParse(words[2], NumberStyles.Float, CultureInfo.InvariantCulture, out var y)) return false;
				Player.Touch(new Vector2(x, y));
				Player.Frame(1 / 60f);
				return true;
			case "back":
				Player.Press(KeyCode.Escape);
				Player.Frame(1 / 60f);
				return true;
			case "left":
			case "right":
			case "stop":
				Player.SetAxis("Horizontal", words[0] == "left" ? -1 : words[0] == "right" ? 1 : 0);
				return true;
		}
		return false;
	}

	public abstract string Screen();

	/// <summary>A game object under parent at (x, y), as the scene file places it.</summary>
	protected static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0)
	{
		var made = new GameObject(name);
		made.transform.parent = parent;
		made.transform.localPosition = new Vector3(x, y, 0);
		return made;
	}

	protected static string Pixel(Vector3 world)
	{
		var p = Camera.main.WorldToScreenPoint(world);
		return string.Format(CultureInfo.InvariantCulture, "({0:F0}, {1:F0})", p.x, p.y);
	}
}

public static class Program
{
	public static void Main(string[] args)
	{
		HostScene scene = args.Contains("ball") ? BallScene.Load() : GameScene.Load();
		Console.WriteLine("Commands: " + scene.Help);
		Console.WriteLine(scene.Screen());
		string line;
		while (!Application.HasQuit && (line = Console.ReadLine()) != null)
		{
			if (line.Trim().Length == 0) continue;
			if (!scene.Run(line.Trim())) Console.WriteLine("Commands: " + scene.Help);
			else Console.WriteLine(scene.Screen());
		}
	}
}
