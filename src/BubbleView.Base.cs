/*
 * Base view for a single bubble. It names BubbleViewModel as its model type and, when no model is
 * supplied, creates one through the BubbleController resolved from the container.
 * InitializeViewModel copies the four hidden serialized fields into the new model, overwriting its
 * values. The two Execute methods run the pause and resume commands of the bound Bubble, so a
 * model must already be bound.
 */
using Invert.UFrame.MVVM;
using System;
using UnityEngine;
using Invert.Common;
using UFrame.BubblePop;

[DiagramInfo("BubblePop")]
public abstract class BubbleViewBase : ViewBase
{
    [HideInInspector][UFGroup("View Model Properties")] public float _Diameter;
    [HideInInspector][UFGroup("View Model Properties")] public BubbleType _Type;
    [HideInInspector][UFGroup("View Model Properties")] public Vector3 _startPos;
    [HideInInspector][UFGroup("View Model Properties")] public bool _InGameOverZone;
    
    public override Type ViewModelType
    {
        get { return typeof (BubbleViewModel); }
    }

    public BubbleViewModel Bubble
    {
        get { return (BubbleViewModel) ViewModelObject; }
        set { ViewModelObject = value; }
    }

    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<BubbleController>());
    }

    protected override void InitializeViewModel(ViewModel viewModel)
    {
        var vm = (BubbleViewModel) viewModel;
        vm.Diameter = _Diameter;
        vm.Type = _Type;
        vm.startPos = _startPos;
        vm.InGameOverZone = _InGameOverZone;
        
    } 

	public virtual void ExecuteOnPauseGame() { ExecuteCommand(Bubble.OnPauseGame); } 
	public virtual void ExecuteOnResumeGame() { ExecuteCommand(Bubble.OnResumeGame); } 
}
