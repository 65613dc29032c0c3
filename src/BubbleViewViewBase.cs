/*
 * Concrete bubble view with empty overridable hooks for the pause and resume commands and for
 * changes to type, start position and diameter. Bind calls base.Bind first, then connects each
 * hook to the bound Bubble only when its toggle field is true. Because Bind reads the model's
 * properties, a model must be set before binding.
 */
using Invert.UFrame;
using Invert.UFrame.MVVM;
using UFrame.BubblePop;
using UnityEngine;

public class BubbleViewViewBase : BubbleViewBase
{
    /// <summary>
    /// Each flag gates one binding in Bind, and clearing it leaves that hook uncalled. Of the
    /// model's properties, only Type, startPos and Diameter are bound here; InGameOverZone has no
    /// hook.
    /// </summary>
    [HideInInspector] [UFToggleGroup("OnPauseGame")]
    public bool _BindOnPauseGame = true;
    [HideInInspector] [UFToggleGroup("OnResumeGame")]
    public bool _BindOnResumeGame = true;
    [HideInInspector] [UFToggleGroup("Type")] [UFRequireInstanceMethod("TypeChanged")]
    public bool _BindType = true;
    [HideInInspector] [UFToggleGroup("startPos")] [UFRequireInstanceMethod("startPosChanged")]
    public bool _BindstartPos = true;
    [HideInInspector] [UFToggleGroup("Diameter")] [UFRequireInstanceMethod("DiameterChanged")]
    public bool _BindDiameter = true;
    
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<BubbleController>());
    }
    
    public virtual void OnPauseGameExecuted() { } 
    public virtual void OnResumeGameExecuted() { } 
    public virtual void TypeChanged(BubbleType value) { } 
    public virtual void startPosChanged(Vector3 value) { } 
    public virtual void DiameterChanged(float value) { } 
    
    public override void Bind()
    {
        base.Bind();
        if (_BindOnPauseGame)
        {
            ViewBindings.BindCommandExecuted(this, Bubble.OnPauseGame, OnPauseGameExecuted);
        }
        if (_BindOnResumeGame)
        {
            ViewBindings.BindCommandExecuted(this, Bubble.OnResumeGame, OnResumeGameExecuted);
        }
        if(_BindType)
        {
            ViewBindings.BindProperty(this, Bubble._TypeProperty, TypeChanged, true);
        }
        if(_BindstartPos)
        {
            ViewBindings.BindProperty(this, Bubble._startPosProperty, startPosChanged, true);
        }
        if(_BindDiameter)
        {
            ViewBindings.BindProperty(this, Bubble._DiameterProperty, DiameterChanged, true);
        }
    }
}
