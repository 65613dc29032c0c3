using UnityEngine;

public class BubbleController : BubbleControllerBase {
	
	/// <summary>
	/// A new bubble is a colour four times in five, the three alike; else Death, Bomb, Painter or
	/// Time alike.
	/// </summary>
	public override void InitializeBubble (BubbleViewModel bubble)
	{
		bubble.Type = Random.value < 0.8f ? (BubbleType)Random.Range(0, 3) : (BubbleType)Random.Range(3, 7);
	}
}
