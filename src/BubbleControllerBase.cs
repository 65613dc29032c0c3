/*
 * Base controller for bubble view models: CreateEmpty supplies a BubbleViewModel, and Initialize
 * casts each view model and passes it to the abstract InitializeBubble. The pause and resume hooks
 * do nothing unless a subclass overrides them.
 */
using Invert.StateMachine;
using UnityEngine;
public abstract class BubbleControllerBase : Controller {
	
	[Inject]
	public BubblePopGameController BubblePopGameController
	{
		get;
		set;
	}
	
	public override ViewModel CreateEmpty ()
	{
		return new BubbleViewModel (this, true);
	}
	
	public virtual BubbleViewModel CreateBubble ()
	{
		return (BubbleViewModel)Create();
	}
	
	public abstract void InitializeBubble (BubbleViewModel bubble);
	
	public override void Initialize (ViewModel viewModel)
	{
		InitializeBubble ((BubbleViewModel)viewModel);
	}
	
	public virtual void OnPauseGame (BubbleViewModel bubble)
	{
	}
	
	public virtual void OnResumeGame (BubbleViewModel bubble)
	{
	}
}
