/*
 * Exposes the game screen's observable state as typed accessors over P<T> backing fields, together
 * with commands routed to a controller. That state covers score, combo and time with their best
 * values, spawn and bubble-size settings, a sound flag, a state-machine game state and a
 * collection of bubbles. WireCommands binds each command to the controller method of the same name
 * with this view model as sender, and FillCommands publishes those commands by name. Write and
 * Read save and restore each value under fixed string keys, and handle the bubble collection only
 * when the stream asks for deep serialization. BubblesCollectionChanged keeps each bubble's
 * ParentBubblePopGame pointing at this game while the bubble is in the collection.
 */
using System.Collections.Generic;
using System.Linq;
using Invert.Serialization;
using Invert.StateMachine;
using Invert.MVVM;
using UnityEngine.UI;
using System.Collections.Specialized;

public partial class BubblePopGameViewModel : BubblePopGameViewModelBase 
{
    /// <summary>
    /// Forwards both arguments to the base constructor and sets nothing of its own.
    /// </summary>
    public BubblePopGameViewModel(BubblePopGameControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public BubblePopGameViewModel()
    {
    }

    /// <summary>
    /// Returns the state-machine object itself rather than its current state, so callers can reach
    /// members such as SetState, which Read uses to restore the state by name.
    /// </summary>
    public virtual BubblePopGameState GameStateProperty
    {
        get { return _GameStateProperty; }
    }

    /// <summary>
    /// Reads and writes the current State through the machine's Value; Write saves only that
    /// state's Name, so a state comes back by name, not by object identity.
    /// </summary>
    public virtual State GameState
    {
        get { return _GameStateProperty.Value; }
        set { _GameStateProperty.Value = value; }
    }

    /// <summary>
    /// Each XProperty/X pair below follows one pattern: the Property accessor hands out the
    /// P&lt;T&gt; wrapper for binding, while the plain accessor reads or writes its Value.
    /// </summary>
    public virtual P<int> ScoreProperty
    {
        get { return _ScoreProperty; }
    }

    public virtual int Score
    {
        get { return _ScoreProperty.Value; }
        set { _ScoreProperty.Value = value; }
    }

    public virtual P<int> ComboProperty
    {
        get { return _ComboProperty; }
    }

    public virtual int Combo
    {
        get { return _ComboProperty.Value; }
        set { _ComboProperty.Value = value; }
    }

    public virtual P<float> TimeProperty
    {
        get { return _TimeProperty; }
    }

    /// <summary>
    /// Time and TopTime are floats while Score, Combo and their top values are ints; Write and Read
    /// use the matching float or int calls, so changing a type means changing both methods.
    /// </summary>
    public virtual float Time
    {
        get { return _TimeProperty.Value; }
        set { _TimeProperty.Value = value; }
    }

    public virtual P<int> TopScoreProperty
    {
        get { return _TopScoreProperty; }
    }

    public virtual int TopScore
    {
        get { return _TopScoreProperty.Value; }
        set { _TopScoreProperty.Value = value; }
    }

    public virtual P<int> TopComboProperty
    {
        get { return _TopComboProperty; }
    }

    public virtual int TopCombo
    {
        get { return _TopComboProperty.Value; }
        set { _TopComboProperty.Value = value; }
    }

    public virtual P<float> TopTimeProperty
    {
        get { return _TopTimeProperty; }
    }

    public virtual float TopTime
    {
        get { return _TopTimeProperty.Value; }
        set { _TopTimeProperty.Value = value; }
    }

    public virtual P<int> IncScoreBonusProperty
    {
        get { return _IncScoreBonusProperty; }
    }

    public virtual int IncScoreBonus
    {
        get { return _IncScoreBonusProperty.Value; }
        set { _IncScoreBonusProperty.Value = value; }
    }

    public virtual P<float> SpawnSpeedProperty
    {
        get { return _SpawnSpeedProperty; }
    }

    public virtual float SpawnSpeed
    {
        get { return _SpawnSpeedProperty.Value; }
        set { _SpawnSpeedProperty.Value = value; }
    }

    /// <summary>
    /// LastBubbleType and LastBubbleTypeColorOnly hold BubbleType enums that Write stores as ints
    /// and Read casts back.
    /// </summary>
    public virtual P<BubbleType> LastBubbleTypeProperty
    {
        get { return _LastBubbleTypeProperty; }
    }

    public virtual BubbleType LastBubbleType
    {
        get { return _LastBubbleTypeProperty.Value; }
        set { _LastBubbleTypeProperty.Value = value; }
    }

    public virtual P<BubbleType> LastBubbleTypeColorOnlyProperty
    {
        get { return _LastBubbleTypeColorOnlyProperty; }
    }

    public virtual BubbleType LastBubbleTypeColorOnly
    {
        get { return _LastBubbleTypeColorOnlyProperty.Value; }
        set { _LastBubbleTypeColorOnlyProperty.Value = value; }
    }

    /// <summary>
    /// The three diameters are separate float properties, each saved under its own key, BubbleDiam1
    /// through BubbleDiam3.
    /// </summary>
    public virtual P<float> BubbleDiam1Property
    {
        get { return _BubbleDiam1Property; }
    }

    public virtual float BubbleDiam1
    {
        get { return _BubbleDiam1Property.Value; }
        set { _BubbleDiam1Property.Value = value; }
    }

    public virtual P<float> BubbleDiam2Property
    {
        get { return _BubbleDiam2Property; }
    }

    public virtual float BubbleDiam2
    {
        get { return _BubbleDiam2Property.Value; }
        set { _BubbleDiam2Property.Value = value; }
    }

    public virtual P<float> BubbleDiam3Property
    {
        get { return _BubbleDiam3Property; }
    }

    public virtual float BubbleDiam3
    {
        get { return _BubbleDiam3Property.Value; }
        set { _BubbleDiam3Property.Value = value; }
    }

    public virtual P<int> MusicMutedProperty
    {
        get { return _MusicMutedProperty; }
    }

    /// <summary>
    /// MusicMuted is an int rather than a bool and is saved with SerializeInt.
    /// </summary>
    public virtual int MusicMuted
    {
        get { return _MusicMutedProperty.Value; }
        set { _MusicMutedProperty.Value = value; }
    }

    /// <summary>
    /// Bubbles has only a getter; Read clears and refills this same collection rather than
    /// replacing it, so bindings to it keep referring to one object.
    /// </summary>
    public virtual ModelCollection<BubbleViewModel> Bubbles
    {
        get { return _BubblesProperty; }
    }

    /// <summary>
    /// Command properties have setters so WireCommands can assign them; each command holds this
    /// view model as sender alongside a controller method.
    /// </summary>
    public virtual CommandWithSender<BubblePopGameViewModel> PlayGame
    {
        get { return _PlayGame; }
        set { _PlayGame = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> PauseGame
    {
        get { return _PauseGame; }
        set { _PauseGame = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> ContinueGame
    {
        get { return _ContinueGame; }
        set { _ContinueGame = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> GameOver
    {
        get { return _GameOver; }
        set { _GameOver = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> Settings
    {
        get { return _Settings; }
        set { _Settings = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> Stats
    {
        get { return _Stats; }
        set { _Stats = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> MainMenu
    {
        get { return _MainMenu; }
        set { _MainMenu = value; }
    }

    /// <summary>
    /// PopBubble and SilentPopBubble take a BubbleViewModel argument besides the sender, matching
    /// the ParameterType given for them in FillCommands.
    /// </summary>
    public virtual CommandWithSenderAndArgument<BubblePopGameViewModel, BubbleViewModel> PopBubble
    {
        get { return _PopBubble; }
        set { _PopBubble = value; }
    }

    public virtual CommandWithSenderAndArgument<BubblePopGameViewModel, BubbleViewModel> SilentPopBubble
    {
        get { return _SilentPopBubble; }
        set { _SilentPopBubble = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> PopSound
    {
        get { return _PopSound; }
        set { _PopSound = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> SocialPost
    {
        get { return _SocialPost; }
        set { _SocialPost = value; }
    }

    public virtual CommandWithSender<BubblePopGameViewModel> SoundSwitch
    {
        get { return _SoundSwitch; }
        set { _SoundSwitch = value; }
    }


    /// <summary>
    /// Wires of the commands provided by the ViewModelBase class to this instances 
    /// corresponding controller by matching the command name. You can do your own 
    /// command wiring in this method as well by extending the partial.
    /// </summary>
    /// <param name="controller"></param>
    protected override void WireCommands(Controller controller)
    {

        // The controller must be a BubblePopGameControllerBase: the as-cast yields null for any
        // other type, and the first member access on casted then throws a NullReferenceException.
        var casted = controller as BubblePopGameControllerBase;

        // Each command pairs this instance as sender with the controller method of the same name,
        // so the controller receives which game view model issued it.
        this.PlayGame = new CommandWithSender<BubblePopGameViewModel>(this, casted.PlayGame);
        this.PauseGame = new CommandWithSender<BubblePopGameViewModel>(this, casted.PauseGame);
        this.ContinueGame = new CommandWithSender<BubblePopGameViewModel>(this, casted.ContinueGame);
        this.GameOver = new CommandWithSender<BubblePopGameViewModel>(this, casted.GameOver);
        this.Settings = new CommandWithSender<BubblePopGameViewModel>(this, casted.Settings);
        this.Stats = new CommandWithSender<BubblePopGameViewModel>(this, casted.Stats);
        this.MainMenu = new CommandWithSender<BubblePopGameViewModel>(this, casted.MainMenu);
        this.PopBubble = new CommandWithSenderAndArgument<BubblePopGameViewModel, BubbleViewModel>(this, casted.PopBubble);
        this.SilentPopBubble = new CommandWithSenderAndArgument<BubblePopGameViewModel, BubbleViewModel>(this, casted.SilentPopBubble);
        this.PopSound = new CommandWithSender<BubblePopGameViewModel>(this, casted.PopSound);
        this.SocialPost = new CommandWithSender<BubblePopGameViewModel>(this, casted.SocialPost);
        this.SoundSwitch = new CommandWithSender<BubblePopGameViewModel>(this, casted.SoundSwitch);

    }


    /// <summary>
    /// Write the properties of BubblePopGameViewModelBase to the stream
    /// </summary>
    /// <param name="stream"></param>
    public override void Write(ISerializerStream stream)
    {
        // The base class writes its values first; Read calls base.Read in the same position,
        // keeping the two methods symmetric.
        base.Write(stream);

        // Saved data refers to the state only by its Name string, so renaming a state changes what
        // Read will pass to SetState.
        stream.SerializeString("GameState", GameState.Name);
        // Keys are the property names, and each key here must match the one Read looks up; for
        // example "Score" written by SerializeInt is read back by DeserializeInt("Score").
        stream.SerializeInt("Score", Score);
        stream.SerializeInt("Combo", Combo);
        stream.SerializeFloat("Time", Time);
        stream.SerializeInt("TopScore", TopScore);
        stream.SerializeInt("TopCombo", TopCombo);
        stream.SerializeFloat("TopTime", TopTime);
        stream.SerializeInt("IncScoreBonus", IncScoreBonus);
        stream.SerializeFloat("SpawnSpeed", SpawnSpeed);
        // Enums are written as their underlying int values, so renumbering or reordering
        // BubbleType members changes what a saved value means on reload.
        stream.SerializeInt("LastBubbleType", (int)LastBubbleType);
        stream.SerializeInt("LastBubbleTypeColorOnly", (int)LastBubbleTypeColorOnly);
        stream.SerializeFloat("BubbleDiam1", BubbleDiam1);
        stream.SerializeFloat("BubbleDiam2", BubbleDiam2);
        stream.SerializeFloat("BubbleDiam3", BubbleDiam3);
        stream.SerializeInt("MusicMuted", MusicMuted);

        // A shallow stream carries the scalar values but no bubbles; the collection is written
        // only on deep serialization.
        if (stream.DeepSerialize)
        {
            stream.SerializeArray("Bubbles", Bubbles);

        }
    }

    /// <summary>
    /// Read the properties of BubblePopGameViewModelBase from the stream
    /// </summary>
    /// <param name="stream"></param>
    public override void Read(ISerializerStream stream)
    {
        base.Read(stream);

        // Goes through SetState with the saved name rather than the GameState setter, since only
        // the name, not a State object, was stored.
        _GameStateProperty.SetState(stream.DeserializeString("GameState"));
        Score = stream.DeserializeInt("Score");
        Combo = stream.DeserializeInt("Combo");
        Time = stream.DeserializeFloat("Time");
        TopScore = stream.DeserializeInt("TopScore");
        TopCombo = stream.DeserializeInt("TopCombo");
        TopTime = stream.DeserializeFloat("TopTime");
        IncScoreBonus = stream.DeserializeInt("IncScoreBonus");
        SpawnSpeed = stream.DeserializeFloat("SpawnSpeed");
        // The int is cast back to BubbleType without a range check; C# allows the cast even when
        // no member has that value, so an unknown number yields an unnamed enum value.
        LastBubbleType = (BubbleType)stream.DeserializeInt("LastBubbleType");
        LastBubbleTypeColorOnly = (BubbleType)stream.DeserializeInt("LastBubbleTypeColorOnly");
        BubbleDiam1 = stream.DeserializeFloat("BubbleDiam1");
        BubbleDiam2 = stream.DeserializeFloat("BubbleDiam2");
        BubbleDiam3 = stream.DeserializeFloat("BubbleDiam3");
        MusicMuted = stream.DeserializeInt("MusicMuted");

        // Mirrors Write: the collection is replaced only on a deep read, so a shallow read keeps
        // the bubbles already present.
        if (stream.DeepSerialize)
        {
            // Clearing first makes the collection hold exactly the deserialized bubbles instead of
            // appending to old ones; if AddRange raises CollectionChanged,
            // BubblesCollectionChanged then sets each new bubble's parent to this game.
            Bubbles.Clear();
            Bubbles.AddRange(stream.DeserializeObjectArray<BubbleViewModel>("Bubbles"));
        }
    }

    /// <summary>
    /// Clear any event listeners for this instance
    /// </summary>
    public override void Unbind()
    {
        base.Unbind();
        // Detaches BubblesCollectionChanged from the collection's event, so after unbinding,
        // changes to Bubbles no longer update bubble parent links.
        _BubblesProperty.CollectionChanged -= BubblesCollectionChanged;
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

        // One entry per backing field, in the same order as Write; the third flag is true only for
        // the two BubbleType properties, and the first two flags are true only for the Bubbles
        // collection.
        list.Add(new ViewModelPropertyInfo(_GameStateProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ScoreProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_ComboProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_TimeProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_TopScoreProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_TopComboProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_TopTimeProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_IncScoreBonusProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_SpawnSpeedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_LastBubbleTypeProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_LastBubbleTypeColorOnlyProperty, false, false, true, false));
        list.Add(new ViewModelPropertyInfo(_BubbleDiam1Property, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_BubbleDiam2Property, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_BubbleDiam3Property, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_MusicMutedProperty, false, false, false, false));
        list.Add(new ViewModelPropertyInfo(_BubblesProperty, true, true, false, false));
    }

    /// <summary>
    /// Provides a list of ViewModelCommandInfo. This allows other systems to know what commands are
    /// possible on this instance, and to wire controllers to them.
    /// </summary>
    /// <param name="list"></param>
    protected override void FillCommands(List<ViewModelCommandInfo> list)
    {
        base.FillCommands(list);

        // Names must equal the command property names set in WireCommands; ParameterType is
        // typeof(void) for commands without an argument. Each entry reads the command property's
        // current value, so it holds whatever command was assigned when FillCommands ran.
        list.Add(new  ViewModelCommandInfo("PlayGame", this.PlayGame) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("PauseGame", this.PauseGame) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("ContinueGame", this.ContinueGame) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("GameOver", this.GameOver) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("Settings", this.Settings) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("Stats", this.Stats) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("MainMenu", this.MainMenu) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("PopBubble", this.PopBubble) { ParameterType = typeof(BubbleViewModel) });
        list.Add(new  ViewModelCommandInfo("SilentPopBubble", this.SilentPopBubble) { ParameterType = typeof(BubbleViewModel) });
        list.Add(new  ViewModelCommandInfo("PopSound", this.PopSound) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("SocialPost", this.SocialPost) { ParameterType = typeof(void) });
        list.Add(new  ViewModelCommandInfo("SoundSwitch", this.SoundSwitch) { ParameterType = typeof(void) });

    }

     /// <summary>
     /// Removed bubbles lose their parent link and added ones gain this game; OfType skips null
     /// entries and items of other types.
     /// </summary>
     protected override void BubblesCollectionChanged(NotifyCollectionChangedEventArgs args)
     {
         foreach (var item in args.OldItems.OfType<BubbleViewModel>())
         {
             item.ParentBubblePopGame = null;
         }
         // Old items are handled before new ones, so a bubble listed in both, as when an item
         // replaces itself, ends with ParentBubblePopGame set to this rather than null.
         foreach (var item in args.NewItems.OfType<BubbleViewModel>())
         {
             item.ParentBubblePopGame = this;
         }
     }
}
