/*
 * Concrete game view built on the base class. It keeps lazily found references to three sibling
 * components and declares empty overridable hooks for property changes, game-state changes and
 * executed commands. In Bind, it wires each hook to the model only when that hook's toggle field
 * is true. Bind reads every property off BubblePopGame, so a model must be set before it runs.
 * GameStateChanged turns the model's state object into On... calls by testing its type.
 */
using Invert.UFrame.MVVM;
using UFrame.BubblePop;
using UnityEngine;

/// <summary>
/// RequireComponent makes Unity add these components to the same object when this view is added in
/// the editor.
/// </summary>
[RequireComponent(typeof(BubbleGameSounds))]
[RequireComponent(typeof(BubblePopGameCommands))]
[RequireComponent(typeof(NativeShare))]
public class BubblePopGameViewViewBase : BubblePopGameViewBase
{
    /// <summary>
    /// These are serialized cache fields behind the lazy getters below. A setter replaces the
    /// cached reference outright.
    /// </summary>
    [SerializeField] [HideInInspector] private BubbleGameSounds _BubbleGameSounds;
    [SerializeField] [HideInInspector] private BubblePopGameCommands _BubblePopGameCommands;
    [SerializeField] [HideInInspector] private NativeShare _NativeShare;

    public virtual BubbleGameSounds BubbleGameSounds
    {
        // EnsureComponent runs only while the field is null. After that, the stored reference is
        // returned without another lookup.
        get { return _BubbleGameSounds ?? (_BubbleGameSounds = ViewBindings.EnsureComponent<BubbleGameSounds>(gameObject)); }
        set { _BubbleGameSounds = value; }
    }

    public virtual BubblePopGameCommands BubblePopGameCommands
    {
        get
        {
            return _BubblePopGameCommands ??
                   (_BubblePopGameCommands = ViewBindings.EnsureComponent<BubblePopGameCommands>(gameObject));
        }
        set { _BubblePopGameCommands = value; }
    }
    public virtual NativeShare NativeShare
    {
        get
        {
            return _NativeShare ??
                   (_NativeShare = ViewBindings.EnsureComponent<NativeShare>(gameObject));
        }
        set { _NativeShare = value; }
    }

    /// <summary>
    /// Bind hands _BubblesSceneFirst and _BubblesContainer straight to BindToViewCollection, which
    /// decides how they are used.
    /// </summary>
    [HideInInspector]
    [UFGroup("Bubbles")]
    public bool _BubblesSceneFirst;

    [HideInInspector]
    [UFGroup("Bubbles")]
    public Transform _BubblesContainer;

    /// <summary>
    /// Each _Bind flag gates one binding in Bind, and clearing a flag leaves its hook uncalled.
    /// UFRequireInstanceMethod names the hook a flag feeds.
    /// </summary>
    [HideInInspector] [UFToggleGroup("Bubbles")]
    public bool _BindBubbles = true;

    [HideInInspector] [UFToggleGroup("Score")] [UFRequireInstanceMethod("ScoreChanged")]
    public bool _BindScore = true;

    [HideInInspector] [UFToggleGroup("GameState")] [UFRequireInstanceMethod("GameStateChanged")]
    public bool _BindGameState = true;

    [HideInInspector] [UFToggleGroup("TopScore")] [UFRequireInstanceMethod("TopScoreChanged")]
    public bool _BindTopScore = true;

    [HideInInspector] [UFToggleGroup("TopCombo")] [UFRequireInstanceMethod("TopComboChanged")]
    public bool _BindTopCombo = true;

    [HideInInspector] [UFToggleGroup("TopTime")] [UFRequireInstanceMethod("TopTimeChanged")]
    public bool _BindTopTime = true;

    [HideInInspector] [UFToggleGroup("SocialPost")]
    public bool _BindSocialPost = true;

    [HideInInspector] [UFToggleGroup("SoundSwitch")]
    public bool _BindSoundSwitch = true;

    /// <summary>
    /// Creates the model the same way as the base CreateModel, restated here as an override.
    /// </summary>
    public override ViewModel CreateModel()
    {
        return RequestViewModel(GameManager.Container.Resolve<BubblePopGameController>());
    }

    /// <summary>
    /// This is the factory for each item in the bubbles collection. Bind casts the item with "as",
    /// so an item that is not a BubbleViewModel arrives here as null.
    /// </summary>
    public virtual ViewBase CreateBubblesView(BubbleViewModel item)
    {
        return InstantiateView(item);
    }

    public virtual void BubblesAdded(ViewBase item)
    {
    }

    public virtual void BubblesRemoved(ViewBase item)
    {
    }

    public virtual void ScoreChanged(int value)
    {
    }

    /// <summary>
    /// These are independent ifs, not else-ifs. A state object that matches more than one type
    /// calls each matching hook in this order, while a null state or one matching no type calls
    /// nothing.
    /// </summary>
    public virtual void GameStateChanged(Invert.StateMachine.State value)
    {
        if (value is MainMenu)
        {
            OnMainMenu();
        }

        if (value is Settings)
        {
            OnSettings();
        }

        if (value is Stats)
        {
            OnStats();
        }

        if (value is Playing)
        {
            OnPlaying();
        }

        if (value is Paused)
        {
            OnPaused();
        }

        if (value is GameOver)
        {
            OnGameOver();
        }

        if (value is SettingsSocial)
        {
            OnSettingsSocial();
        }

        if (value is GameOverSocial)
        {
            OnGameOverSocial();
        }
    }

    public virtual void OnMainMenu()
    {
    }

    public virtual void OnSettings()
    {
    }

    public virtual void OnStats()
    {
    }

    public virtual void OnPlaying()
    {
    }

    public virtual void OnPaused()
    {
    }

    public virtual void OnGameOver()
    {
    }

    public virtual void OnSettingsSocial()
    {
    }

    public virtual void OnGameOverSocial()
    {
    }

    public virtual void TopScoreChanged(int value)
    {
    }

    public virtual void TopComboChanged(int value)
    {
    }

    public virtual void TopTimeChanged(float value)
    {
    }

    public virtual void SocialPostExecuted()
    {
    }

    public virtual void SoundSwitchExecuted()
    {
    }

    public override void Bind()
    {
        base.Bind();
        // Bindings are made in a fixed order: the bubbles collection first, then the five property
        // bindings, then the two command bindings.
        if (_BindBubbles)
        {
            ViewBindings.BindToViewCollection(this, BubblePopGame._BubblesProperty, viewModel => CreateBubblesView(viewModel as BubbleViewModel), BubblesAdded, BubblesRemoved, _BubblesContainer, _BubblesSceneFirst);
        }
        if (_BindScore)
        {
            ViewBindings.BindProperty(this, BubblePopGame._ScoreProperty, ScoreChanged, true);
        }
        if (_BindGameState)
        {
            ViewBindings.BindProperty(this, BubblePopGame._GameStateProperty, GameStateChanged, true);
        }
        if (_BindTopScore)
        {
            ViewBindings.BindProperty(this, BubblePopGame._TopScoreProperty, TopScoreChanged, true);
        }
        if (_BindTopCombo)
        {
            ViewBindings.BindProperty(this, BubblePopGame._TopComboProperty, TopComboChanged, true);
        }
        if (_BindTopTime)
        {
            ViewBindings.BindProperty(this, BubblePopGame._TopTimeProperty, TopTimeChanged, true);
        }
        if (_BindSocialPost)
        {
            // Command bindings call their hook after the command executes and pass it no value.
            ViewBindings.BindCommandExecuted(this, BubblePopGame.SocialPost, SocialPostExecuted);
        }
        if (_BindSoundSwitch)
        {
            ViewBindings.BindCommandExecuted(this, BubblePopGame.SoundSwitch, SoundSwitchExecuted);
        }
    }
}
