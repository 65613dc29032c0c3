using System.Collections;
using System.Linq;
using UFrame.BubblePop;
using UnityEngine;

/// <summary>
/// The game's rules. Each command moves the state along one of its transitions, and does nothing
/// in a state that lacks that transition.
/// </summary>
public class BubblePopGameController : BubblePopGameControllerBase {
	
	/// <summary>
	/// Counts rounds, so that a round's clock stops once a newer round starts.
	/// </summary>
	private int round;
	private float sinceSpawn;
	private int skippedSpawns;
	
	public override void InitializeBubblePopGame (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public override void PlayGame (BubblePopGameViewModel bubblePopGame)
	{
		if (!bubblePopGame.GameStateProperty.Transition("StartNewGame")) return;
		bubblePopGame.Score = 0;
		bubblePopGame.Combo = 0;
		bubblePopGame.IncScoreBonus = 0;
		bubblePopGame.Time = 0;
		sinceSpawn = 0;
		skippedSpawns = 0;
		Object.FindObjectOfType<SceneManager>().StartCoroutine(Round(bubblePopGame, ++round));
	}
	
	/// <summary>
	/// Each frame while Playing the clock runs and a bubble comes every SpawnSpeed seconds; while
	/// Paused both wait. The round ends at GameOver.
	/// </summary>
	private IEnumerator Round (BubblePopGameViewModel bubblePopGame, int thisRound)
	{
		while (true)
		{
			yield return null;
			if (thisRound != round || bubblePopGame.GameState.Name == "GameOver") yield break;
			if (!(bubblePopGame.GameState is Playing)) continue;
			bubblePopGame.Time += Time.deltaTime;
			sinceSpawn += Time.deltaTime;
			if (sinceSpawn < bubblePopGame.SpawnSpeed) continue;
			sinceSpawn -= bubblePopGame.SpawnSpeed;
			if (skippedSpawns > 0) skippedSpawns--;
			else SpawnBubble(bubblePopGame);
		}
	}
	
	/// <summary>
	/// A new bubble of one of the three diameters, just below the bottom of the camera's view at a
	/// random x across it.
	/// </summary>
	private void SpawnBubble (BubblePopGameViewModel bubblePopGame)
	{
		var bubble = BubbleController.CreateBubble();
		bubble.Diameter = new[] { bubblePopGame.BubbleDiam1, bubblePopGame.BubbleDiam2, bubblePopGame.BubbleDiam3 }[Random.Range(0, 3)];
		var bottomLeft = Camera.main.ScreenToWorldPoint(Vector3.zero);
		var bottomRight = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, 0, 0));
		var radius = bubble.Diameter / 2;
		bubble.startPos = new Vector3(Random.Range(bottomLeft.x + radius, bottomRight.x - radius), bottomLeft.y - radius, 0);
		bubblePopGame.Bubbles.Add(bubble);
	}
	
	public override void PauseGame (BubblePopGameViewModel bubblePopGame)
	{
		if (!bubblePopGame.GameStateProperty.Transition("PauseGame")) return;
		foreach (var bubble in bubblePopGame.Bubbles.ToList()) bubble.OnPauseGame.Execute(null);
	}
	
	public override void ContinueGame (BubblePopGameViewModel bubblePopGame)
	{
		if (!bubblePopGame.GameStateProperty.Transition("ResumeGame")) return;
		foreach (var bubble in bubblePopGame.Bubbles.ToList()) bubble.OnResumeGame.Execute(null);
	}
	
	/// <summary>
	/// The tops take the round's score and time when higher, then every bubble leaves the field.
	/// </summary>
	public override void GameOver (BubblePopGameViewModel bubblePopGame)
	{
		if (!bubblePopGame.GameStateProperty.Transition("EndGame")) return;
		if (bubblePopGame.Score > bubblePopGame.TopScore) bubblePopGame.TopScore = bubblePopGame.Score;
		if (bubblePopGame.Time > bubblePopGame.TopTime) bubblePopGame.TopTime = bubblePopGame.Time;
		bubblePopGame.Bubbles.Clear();
	}
	
	public override void Settings (BubblePopGameViewModel bubblePopGame)
	{
		bubblePopGame.GameStateProperty.Transition("OpenSettings");
	}
	
	public override void Stats (BubblePopGameViewModel bubblePopGame)
	{
		bubblePopGame.GameStateProperty.Transition("OpenStats");
	}
	
	public override void MainMenu (BubblePopGameViewModel bubblePopGame)
	{
		bubblePopGame.GameStateProperty.Transition("OpenMenu");
	}
	
	/// <summary>
	/// LastBubbleType is set before the bubble leaves the field and LastBubbleTypeColorOnly after,
	/// so the view sees both while it pops the bubble.
	/// </summary>
	public override void PopBubble (BubblePopGameViewModel bubblePopGame, BubbleViewModel arg)
	{
		if (!bubblePopGame.Bubbles.Contains(arg)) return;
		bubblePopGame.LastBubbleType = arg.Type;
		PopSound(bubblePopGame);
		switch (arg.Type)
		{
			case BubbleType.Color1:
			case BubbleType.Color2:
			case BubbleType.Color3:
				bubblePopGame.Combo = arg.Type == bubblePopGame.LastBubbleTypeColorOnly && bubblePopGame.Combo > 0 ? bubblePopGame.Combo + 1 : 1;
				bubblePopGame.IncScoreBonus = bubblePopGame.Combo;
				bubblePopGame.Score += bubblePopGame.IncScoreBonus;
				if (bubblePopGame.Combo > bubblePopGame.TopCombo) bubblePopGame.TopCombo = bubblePopGame.Combo;
				break;
			case BubbleType.Bomb:
				foreach (var other in bubblePopGame.Bubbles.Where(b => b != arg).ToList()) bubblePopGame.Bubbles.Remove(other);
				break;
			case BubbleType.Painter:
				foreach (var other in bubblePopGame.Bubbles.Where(b => b.Type <= BubbleType.Color3)) other.Type = bubblePopGame.LastBubbleTypeColorOnly;
				break;
			case BubbleType.Time:
				skippedSpawns = 3;
				break;
			case BubbleType.Death:
				GameOver(bubblePopGame);
				break;
		}
		bubblePopGame.Bubbles.Remove(arg);
		if (arg.Type <= BubbleType.Color3) bubblePopGame.LastBubbleTypeColorOnly = arg.Type;
	}
	
	public override void SilentPopBubble (BubblePopGameViewModel bubblePopGame, BubbleViewModel arg)
	{
		bubblePopGame.Bubbles.Remove(arg);
	}
	
	public override void PopSound (BubblePopGameViewModel bubblePopGame)
	{
		Object.FindObjectOfType<BubbleGameSounds>().PopBubbleSound();
	}
	
	public override void SoundSwitch (BubblePopGameViewModel bubblePopGame)
	{
		bubblePopGame.MusicMuted = bubblePopGame.MusicMuted == 0 ? 1 : 0;
	}
}
