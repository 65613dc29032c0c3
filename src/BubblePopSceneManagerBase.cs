/*
 * Scene manager that owns the game controller and the bubble controller. Each is created lazily on
 * first read, with the manager's Container. During Setup both are registered and injection runs.
 */
using UnityEngine;

public class BubblePopSceneManagerBase : SceneManager 
{
    private BubblePopGameController _BubblePopGameController;
    private BubbleController _BubbleController;

    public BubblePopSceneManagerSettings _BubblePopSceneManagerSettings = new BubblePopSceneManagerSettings();

    /// <summary>
    /// An injected or assigned value replaces the lazy instance. Assigning null makes the next read
    /// build a fresh controller.
    /// </summary>
    [Inject]
    public virtual BubblePopGameController BubblePopGameController {
        get {
            if (_BubblePopGameController == null)
            {
                _BubblePopGameController = new BubblePopGameController() { Container = this.Container };
            }
            return _BubblePopGameController;
        }
        set {
            _BubblePopGameController = value;
        }
    }

    [Inject]
    public virtual BubbleController BubbleController {
        get {
            if (_BubbleController == null)
            {
                _BubbleController = new BubbleController() { Container = this.Container };
            }
            return _BubbleController;
        }
        set {
            _BubbleController = value;
        }
    }

    /// <summary>
    /// Reading both properties here creates each controller if needed. base.Setup runs first and
    /// InjectAll runs last, after both registrations, so injection sees both controllers.
    /// </summary>
    public override void Setup()
    {
        base.Setup();
        Container.RegisterController(this.BubblePopGameController);
        Container.RegisterController(this.BubbleController);
         Container.InjectAll();
    }

    public override void Initialize()
    {
        base.Initialize();
    }

}
