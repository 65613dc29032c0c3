/*
 * Base controller for the game view model, built the same way as the bubble controller base.
 * CreateEmpty returns a BubblePopGameViewModel, and Initialize casts the view model and passes it
 * to the abstract InitializeBubblePopGame. Every game command, from PlayGame to SoundSwitch, is an
 * empty virtual hook for a subclass to fill in.
 */
using Invert.StateMachine;
using UnityEngine;
public abstract class BubblePopGameControllerBase : Controller {
	
	/// <summary>
	/// The bubble controller is injected here. The scene manager registers both controllers before
	/// it injects, so each controller can reach the other.
	/// </summary>
	[Inject]
	public BubbleController BubbleController
	{
		get;
		set;
	}
	
	public override ViewModel CreateEmpty ()
	{
		return new BubblePopGameViewModel (this, true);
	}
	
	public virtual BubblePopGameViewModel CreateBubblePopGame ()
	{
		// The cast throws InvalidCastException if Create returns a view model of any other type.
		return (BubblePopGameViewModel)Create();
	}
	
	public abstract void InitializeBubblePopGame (BubblePopGameViewModel bubblePopGame);
	
	public override void Initialize (ViewModel viewModel)
	{
		InitializeBubblePopGame ((BubblePopGameViewModel)viewModel);
	}
	
	public virtual void PlayGame (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void PauseGame (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void ContinueGame (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void GameOver (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void Settings (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void Stats (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void MainMenu (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	/// <summary>
	/// Both pop hooks receive the game and the bubble being popped; the base class does nothing
	/// with either.
	/// </summary>
	public virtual void PopBubble (BubblePopGameViewModel bubblePopGame, BubbleViewModel arg)
	{
	}
	
	public virtual void SilentPopBubble (BubblePopGameViewModel bubblePopGame, BubbleViewModel arg)
	{
	}
	
	public virtual void PopSound (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void SocialPost (BubblePopGameViewModel bubblePopGame)
	{
	}
	
	public virtual void SoundSwitch (BubblePopGameViewModel bubblePopGame)
	{
	}
}
