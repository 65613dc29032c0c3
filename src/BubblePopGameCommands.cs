/*
 * Exposes the game's commands as public methods on a separate component, so each call hands the
 * matching command on the view model to the owning view's ExecuteCommand. The view model is read
 * fresh from View.ViewModelObject on every call, so these methods only work once that view has a
 * BubblePopGameViewModel bound.
 */
using Invert;
using Invert.UFrame.MVVM;
using Invert.UFrame.MVVM.VisualStates;
using UFrame.BubblePop;

public class BubblePopGameCommands : ViewComponent
{
    public virtual BubblePopGameViewModel BubblePopGame
    {
        get { return (BubblePopGameViewModel) View.ViewModelObject; }
    }

    public virtual void ExecutePlayGame() { View.ExecuteCommand(BubblePopGame.PlayGame); } 
    public virtual void ExecutePauseGame() { View.ExecuteCommand(BubblePopGame.PauseGame); } 
    public virtual void ExecuteContinueGame() { View.ExecuteCommand(BubblePopGame.ContinueGame); } 
    public virtual void ExecuteGameOver() { View.ExecuteCommand(BubblePopGame.GameOver); } 
    public virtual void ExecuteSettings() { View.ExecuteCommand(BubblePopGame.Settings); } 
    public virtual void ExecuteStats() { View.ExecuteCommand(BubblePopGame.Stats); } 
    public virtual void ExecuteMainMenu() { View.ExecuteCommand(BubblePopGame.MainMenu); } 
    /// <summary>
    /// The bubble is passed on unchanged as the command's argument, as is the one in
    /// ExecuteSilentPopBubble.
    /// </summary>
    public virtual void ExecutePopBubble(BubbleViewModel bubble) { View.ExecuteCommand(BubblePopGame.PopBubble,bubble); } 
    public virtual void ExecuteSilentPopBubble(BubbleViewModel bubble) { View.ExecuteCommand(BubblePopGame.SilentPopBubble,bubble); } 
    public virtual void ExecutePopSound() { View.ExecuteCommand(BubblePopGame.PopSound); } 
    public virtual void ExecuteSocialPost() { View.ExecuteCommand(BubblePopGame.SocialPost); } 
    public virtual void ExecuteSoundSwitch() { View.ExecuteCommand(BubblePopGame.SoundSwitch); } 
}
