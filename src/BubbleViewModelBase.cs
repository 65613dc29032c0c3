/*
 * Declares the bubble view model's Diameter, Type, startPos and InGameOverZone properties, each
 * created by name in Bind; the controller's SpawnBubble fills Diameter and startPos, and
 * InitializeBubble picks Type.
 */
using Invert.MVVM;
using UnityEngine;

/// <summary>
/// Generated base of the bubble view model: the property and command fields, created in Bind.
/// </summary>
public class BubbleViewModelBase : ViewModel
{
    public P<float> _DiameterProperty;
    public P<BubbleType> _TypeProperty;
    public P<Vector3> _startPosProperty;
    public P<bool> _InGameOverZoneProperty;
    /// <summary>
    /// Run on every bubble by the controller's PauseGame and ContinueGame; Bind here does not
    /// create them.
    /// </summary>
    protected CommandWithSender<BubbleViewModel> _OnPauseGame;
    protected CommandWithSender<BubbleViewModel> _OnResumeGame;

    public BubbleViewModelBase(BubbleControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public BubbleViewModelBase()
    {
    }

    public override void Bind()
    {
        base.Bind();
        _DiameterProperty = new P<float>(this, "Diameter");
        _TypeProperty = new P<BubbleType>(this, "Type");
        _startPosProperty = new P<Vector3>(this, "startPos");
        _InGameOverZoneProperty = new P<bool>(this, "InGameOverZone");
    }
}
