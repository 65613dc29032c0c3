/*
 * Base view for the main game screen. It names the view model type it binds to and, when no model
 * is supplied, gets one through the controller resolved from the shared container. It seeds a new
 * model from hidden serialized fields that mirror the model's properties, so values set in the
 * editor reach the model through InitializeViewModel. The Execute methods run each game command
 * through ExecuteCommand on the current BubblePopGame model, so they need a model to be bound
 * first.
 */
using Invert.UFrame.MVVM;
using System;
using UnityEngine;
using Invert.Common;
using UFrame.BubblePop;
using UnityEngine.UI;

[DiagramInfo("BubblePop")]
public abstract class BubblePopGameViewBase : ViewBase
{
    /// <summary>
    /// These are starting values copied one for one into a new model by InitializeViewModel.
    /// Nothing in this class copies values back from the model into them.
    /// </summary>
    [HideInInspector][UFGroup("View Model Properties")] public int _Score;
    [HideInInspector][UFGroup("View Model Properties")] public int _Combo;
    [HideInInspector][UFGroup("View Model Properties")] public float _Time;
    [HideInInspector][UFGroup("View Model Properties")] public int _TopScore;
    [HideInInspector][UFGroup("View Model Properties")] public int _TopCombo;
    [HideInInspector][UFGroup("View Model Properties")] public float _TopTime;
    [HideInInspector][UFGroup("View Model Properties")] public int _IncScoreBonus;
    [HideInInspector][UFGroup("View Model Properties")] public float _SpawnSpeed;
    [HideInInspector][UFGroup("View Model Properties")] public BubbleType _LastBubbleType;
    [HideInInspector][UFGroup("View Model Properties")] public BubbleType _LastBubbleTypeColorOnly;
    [HideInInspector][UFGroup("View Model Properties")] public float _BubbleDiam1;
    [HideInInspector][UFGroup("View Model Properties")] public float _BubbleDiam2;
    [HideInInspector][UFGroup("View Model Properties")] public float _BubbleDiam3;
    [HideInInspector][UFGroup("View Model Properties")] public int _MusicMuted;
    
    public override Type ViewModelType
    {
        get { return typeof (BubblePopGameViewModel); }
    }

    public BubblePopGameViewModel BubblePopGame
    {
        // A null ViewModelObject casts to null, but a model of another type throws
        // InvalidCastException.
        get { return (BubblePopGameViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        // Resolves the controller from the shared container and asks the framework for a model
        // made through it.
        return RequestViewModel(GameManager.Container.Resolve<BubblePopGameController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        // The framework hands the model over as the base ViewModel, so it is cast back. Each field
        // then overwrites the matching property, whatever the model held before.
        var vm = (BubblePopGameViewModel) viewModel;
        vm.Score = _Score;
        vm.Combo = _Combo;
        vm.Time = _Time;
        vm.TopScore = _TopScore;
        vm.TopCombo = _TopCombo;
        vm.TopTime = _TopTime;
        vm.IncScoreBonus = _IncScoreBonus;
        vm.SpawnSpeed = _SpawnSpeed;
        vm.LastBubbleType = _LastBubbleType;
        vm.LastBubbleTypeColorOnly = _LastBubbleTypeColorOnly;
        vm.BubbleDiam1 = _BubbleDiam1;
        vm.BubbleDiam2 = _BubbleDiam2;
        vm.BubbleDiam3 = _BubbleDiam3;
        vm.MusicMuted = _MusicMuted;
        
    } 

	/// <summary>
	/// Each method runs one command of the model bound at call time. The two bubble commands carry
	/// the bubble as their argument.
	/// </summary>
	public virtual void ExecutePlayGame() { ExecuteCommand(BubblePopGame.PlayGame); } 
	public virtual void ExecutePauseGame() { ExecuteCommand(BubblePopGame.PauseGame); } 
	public virtual void ExecuteContinueGame() { ExecuteCommand(BubblePopGame.ContinueGame); } 
	public virtual void ExecuteGameOver() { ExecuteCommand(BubblePopGame.GameOver); } 
	public virtual void ExecuteSettings() { ExecuteCommand(BubblePopGame.Settings); } 
	public virtual void ExecuteStats() { ExecuteCommand(BubblePopGame.Stats); } 
	public virtual void ExecuteMainMenu() { ExecuteCommand(BubblePopGame.MainMenu); } 
	public virtual void ExecutePopBubble(BubbleViewModel bubble) { ExecuteCommand(BubblePopGame.PopBubble,bubble); } 
	public virtual void ExecuteSilentPopBubble(BubbleViewModel bubble) { ExecuteCommand(BubblePopGame.SilentPopBubble,bubble); } 
	public virtual void ExecutePopSound() { ExecuteCommand(BubblePopGame.PopSound); } 
	public virtual void ExecuteSocialPost() { ExecuteCommand(BubblePopGame.SocialPost); } 
	public virtual void ExecuteSoundSwitch() { ExecuteCommand(BubblePopGame.SoundSwitch); } 
}
