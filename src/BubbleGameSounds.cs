using UnityEngine;

namespace UFrame.BubblePop
{
	/// <summary>
	/// The game's sounds, on the game view's object.
	/// </summary>
	public class BubbleGameSounds : MonoBehaviour
	{
		public AudioClip PopClip;

		/// <summary>
		/// Plays the pop on this object's AudioSource unless the game's music is muted.
		/// </summary>
		public void PopBubbleSound()
		{
			if (GetComponent<BubblePopGameViewBase>().BubblePopGame.MusicMuted == 0)
				GetComponent<AudioSource>().PlayOneShot(PopClip);
		}
	}
}
