using System;
using System.Collections.Generic;
using System.Linq;
using Invert.Serialization;
using Invert.StateMachine;
using Invert.MVVM;
using UnityEngine;

public partial class BubbleViewModel : BubbleViewModelBase
{
    /// <summary>
    /// Back-reference to the game whose Bubbles collection holds this bubble.
    /// BubblePopGameViewModel.BubblesCollectionChanged sets and clears it.
    /// </summary>
    private BubblePopGameViewModel _ParentBubblePopGame;
    
    public BubbleViewModel(BubbleControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public BubbleViewModel()
    {
    }
    
    public virtual P<float> DiameterProperty
    {
        get { return _DiameterProperty; }
    }
    
    public virtual float Diameter
    {
        get { return _DiameterProperty.Value; }
        set { _DiameterProperty.Value = value; }
    }
    
    public virtual P<BubbleType> TypeProperty
    {
        get { return _TypeProperty; }
    }
    
    public virtual BubbleType Type
    {
        get { return _TypeProperty.Value; }
        set { _TypeProperty.Value = value; }
    }
    
    public virtual P<Vector3> startPosProperty
    {
        get { return _startPosProperty; }
    }
    
    public virtual Vector3 startPos
    {
        get { return _startPosProperty.Value; }
        set { _startPosProperty.Value = value; }
    }
    
    public virtual P<bool> InGameOverZoneProperty
    {
        get { return _InGameOverZoneProperty; }
    }
    
    public virtual bool InGameOverZone
    {
        get { return _InGameOverZoneProperty.Value; }
        set { _InGameOverZoneProperty.Value = value; }
    }
    
    public virtual CommandWithSender<BubbleViewModel> OnPauseGame
    {
        get { return _OnPauseGame; }
        set { _OnPauseGame = value; }
    }

    public virtual CommandWithSender<BubbleViewModel> OnResumeGame
    {
        get { return _OnResumeGame; }
        set { _OnResumeGame = value; }
    }


    /// <summary>
    /// Wires of the commands provided by the ViewModelBase class to this instances 
    /// corresponding controller by matching the command name. You can do your own 
    /// command wiring in this method as well by extending the partial.
    /// </summary>
    /// <param name="controller"></param>
    protected override void WireCommands(Controller controller)
    {

        // The controller must be a BubbleControllerBase. The as cast gives null for any other
        // type, and the next line then throws.
        var casted = controller as BubbleControllerBase;

        this.OnPauseGame = new CommandWithSender<BubbleViewModel>(this, casted.OnPauseGame);
        this.OnResumeGame = new CommandWithSender<BubbleViewModel>(this, casted.OnResumeGame);

    }

    /// <summary>
    /// Plain field access with no change notification. Write does not store it, so a bubble read
    /// from a stream has no parent until a game's Bubbles collection takes it in.
    /// </summary>
    public virtual BubblePopGameViewModel ParentBubblePopGame
    {
        get
        {
            return _ParentBubblePopGame;
        }
        set
        {
            _ParentBubblePopGame = value;
        }
    }


    /// <summary>
    /// Write the properties of BubbleViewModelBase to the stream
    /// </summary>
    /// <param name="stream"></param>
    public override void Write(ISerializerStream stream)
    {
        base.Write(stream);



        stream.SerializeFloat("Diameter", Diameter);
        // Type is stored as its integer value, so BubbleType members must keep their numbers for
        // saved bubbles to read back as the same type.
        stream.SerializeInt("Type", (int)Type);
        stream.SerializeVector3("startPos", startPos);
        stream.SerializeBool("InGameOverZone", InGameOverZone);
    }

    /// <summary>
    /// Read the properties of BubbleViewModelBase from the stream
    /// </summary>
    /// <param name="stream"></param>
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);
        // Keys match those in Write and must be changed together with them.
        Diameter = stream.DeserializeFloat("Diameter");
        // The int is cast back without a range check.
        Type = (BubbleType)stream.DeserializeInt("Type");
        startPos = stream.DeserializeVector3("startPos");
        InGameOverZone = stream.DeserializeBool("InGameOverZone");
    }

    /// <summary>
    /// Clear any event listeners for this instance
    /// </summary>
    public override void Unbind()
    {
        base.Unbind();
    }

    /// <summary>
    /// Provides a list of ViewModelPropertyInfo. These are used by the serializer and other systems
    /// to understand what dynamic properties for this instance are available. They're also used to
    /// reduce the amount of reflection needed.
    /// </summary>
    /// <param name="list"></param>
    protected override void FillProperties(List<ViewModelPropertyInfo> list)
    {
        base.FillProperties(list);

        list.Add(new ViewModelPropertyInfo(_DiameterProperty, false, false, false, false));
        // Type is the only property here with the third flag set, matching the enum-typed entries
        // in the game view model.
        list.Add(new ViewModelPropertyInfo(_TypeProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_startPosProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_InGameOverZoneProperty, false, false, false, false));
    }

    /// <summary>
    /// Provides a list of ViewModelCommandInfo. This allows other systems to know what commands are
    /// possible on this instance, and to wire controllers to them.
    /// </summary>
    /// <param name="list"></param>
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);

        // Both commands take no argument, so they declare void, and their names match the
        // properties wired in WireCommands.
        list.Add(new  ViewModelCommandInfo("OnPauseGame", this.OnPauseGame) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("OnResumeGame", this.OnResumeGame) { ParameterType = typeof(void) });

    }
}
