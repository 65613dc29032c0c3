/*
 * Declares the game view model's observable values, its bubble collection and its command fields.
 * Bind creates each property under its name, such as Score or GameState, and hooks the
 * collection's change event. Until Bind runs, every field is null. The command fields are declared
 * here, but Bind does not create them.
 */
using System.Collections.Specialized;
using Invert.MVVM;

/// <summary>
/// Generated base of the game view model: the property and command fields, created in Bind.
/// </summary>
public class BubblePopGameViewModelBase : ViewModel
{
    public BubblePopGameState _GameStateProperty;
    public P<int> _ScoreProperty;
    public P<int> _ComboProperty;
    public P<float> _TimeProperty;
    public P<int> _TopScoreProperty;
    public P<int> _TopComboProperty;
    public P<float> _TopTimeProperty;
    public P<int> _IncScoreBonusProperty;
    public P<float> _SpawnSpeedProperty;
    /// <summary>
    /// PopBubble sets LastBubbleType for every popped bubble but sets LastBubbleTypeColorOnly only
    /// for the three colours. This way a combo compares against the last colour even after a Bomb
    /// or Time bubble.
    /// </summary>
    public P<BubbleType> _LastBubbleTypeProperty;
    public P<BubbleType> _LastBubbleTypeColorOnlyProperty;
    public P<float> _BubbleDiam1Property;
    public P<float> _BubbleDiam2Property;
    public P<float> _BubbleDiam3Property;
    /// <summary>
    /// An int used as 0 or 1: SoundSwitch flips it, and BubbleGameSounds plays the pop only at 0.
    /// </summary>
    public P<int> _MusicMutedProperty;
    public ModelCollection<BubbleViewModel> _BubblesProperty;
    protected CommandWithSender<BubblePopGameViewModel> _PlayGame;
    protected CommandWithSender<BubblePopGameViewModel> _PauseGame;
    protected CommandWithSender<BubblePopGameViewModel> _ContinueGame;
    protected CommandWithSender<BubblePopGameViewModel> _GameOver;
    protected CommandWithSender<BubblePopGameViewModel> _Settings;
    protected CommandWithSender<BubblePopGameViewModel> _Stats;
    protected CommandWithSender<BubblePopGameViewModel> _MainMenu;
    protected CommandWithSenderAndArgument<BubblePopGameViewModel, BubbleViewModel> _PopBubble;
    protected CommandWithSenderAndArgument<BubblePopGameViewModel, BubbleViewModel> _SilentPopBubble;
    protected CommandWithSender<BubblePopGameViewModel> _PopSound;
    protected CommandWithSender<BubblePopGameViewModel> _SocialPost;
    protected CommandWithSender<BubblePopGameViewModel> _SoundSwitch;

    public BubblePopGameViewModelBase(BubblePopGameControllerBase controller, bool initialize = true)
        : base(controller, initialize)
    {
    }

    public BubblePopGameViewModelBase()
    {
    }

    public override void Bind()
    {
        base.Bind();
        _GameStateProperty = new BubblePopGameState(this, "GameState");
        _ScoreProperty = new P<int>(this, "Score");
        _ComboProperty = new P<int>(this, "Combo");
        _TimeProperty = new P<float>(this, "Time");
        _TopScoreProperty = new P<int>(this, "TopScore");
        _TopComboProperty = new P<int>(this, "TopCombo");
        _TopTimeProperty = new P<float>(this, "TopTime");
        _IncScoreBonusProperty = new P<int>(this, "IncScoreBonus");
        _SpawnSpeedProperty = new P<float>(this, "SpawnSpeed");
        _LastBubbleTypeProperty = new P<BubbleType>(this, "LastBubbleType");
        _LastBubbleTypeColorOnlyProperty = new P<BubbleType>(this, "LastBubbleTypeColorOnly");
        _BubbleDiam1Property = new P<float>(this, "BubbleDiam1");
        _BubbleDiam2Property = new P<float>(this, "BubbleDiam2");
        _BubbleDiam3Property = new P<float>(this, "BubbleDiam3");
        _MusicMutedProperty = new P<int>(this, "MusicMuted");
        _BubblesProperty = new ModelCollection<BubbleViewModel>(this, "Bubbles");
        // Subscribed right after the collection is made; the empty virtual below lets a subclass
        // react to each bubble added or removed.
        _BubblesProperty.CollectionChanged += BubblesCollectionChanged;
    }

    protected virtual void BubblesCollectionChanged(NotifyCollectionChangedEventArgs args)
    {
    }
}
