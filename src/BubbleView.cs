/// <summary>
/// Unity view for one bubble. It maps the bubble's diameter and type onto scale, sprite and physics
/// layer, and freezes and restores its Rigidbody2D on pause and resume. Trigger callbacks set
/// Bubble.InGameOverZone when the bubble touches the object named Ceiling. Update reads that flag
/// each frame and ends the game once a bubble has stayed there more than three seconds while the
/// game state is Playing.
/// </summary>
public class BubbleView : BubbleViewViewBase 

{
	/// <summary>
	/// These velocities are captured on pause and reapplied on resume. If resume runs without an
	/// earlier pause, they still hold their default of zero.
	/// </summary>
	private UnityEngine.Vector2 savedVelocity;
	private float savedAngularVelocity;
	
	public UnityEngine.Sprite Bubble1Material;
	public UnityEngine.Sprite Bubble2Material;
	public UnityEngine.Sprite Bubble3Material;
	public UnityEngine.Sprite BombMaterial;
	public UnityEngine.Sprite PainterMaterial;
	public UnityEngine.Sprite DeathMaterial;
	public UnityEngine.Sprite TimeMaterial;
	/// <summary>
	/// Seconds spent continuously in the game-over zone while Playing. It resets to 0 when the
	/// bubble leaves the zone or the state is not Playing.
	/// </summary>
	private float TimeInGameOverArea = 0;
	
	public override void DiameterChanged(float value)
	{
		base.DiameterChanged(value);
        // Scaling is uniform: a diameter of 2 gives a localScale of (2, 2, 2).
        transform.localScale = UnityEngine.Vector3.one*value;		
	}

    public override void TypeChanged(BubbleType value)
    {
        base.TypeChanged(value);
	    // Colour bubbles go to layer 0. A type not listed here keeps its current layer and sprite.
	    switch (value)
        {
            case BubbleType.Color1:
                gameObject.layer = 0;
                GetComponent<UnityEngine.SpriteRenderer>().sprite = Bubble1Material;
                break;
			case BubbleType.Color2:
				gameObject.layer = 0;
                GetComponent<UnityEngine.SpriteRenderer>().sprite = Bubble2Material;
				break;
			case BubbleType.Color3:
				gameObject.layer = 0;
                GetComponent<UnityEngine.SpriteRenderer>().sprite = Bubble3Material;
				break;
			case BubbleType.Death:
				// Special types move to layer 8 and turn off collisions between layers 8 and 9.
				// IgnoreLayerCollision is a global Physics2D setting, so it affects every object
				// on those layers, not only this bubble.
				gameObject.layer = 8;
				UnityEngine.Physics2D.IgnoreLayerCollision(8,9,true);
                GetComponent<UnityEngine.SpriteRenderer>().sprite = DeathMaterial;
				break;
			case BubbleType.Bomb:
				gameObject.layer = 8;
				UnityEngine.Physics2D.IgnoreLayerCollision(8,9,true);
                GetComponent<UnityEngine.SpriteRenderer>().sprite = BombMaterial;
				break;
			case BubbleType.Painter:
				gameObject.layer = 8;
				UnityEngine.Physics2D.IgnoreLayerCollision(8,9,true);
                GetComponent<UnityEngine.SpriteRenderer>().sprite = PainterMaterial;
				break;
			case BubbleType.Time:
				gameObject.layer = 8;
				UnityEngine.Physics2D.IgnoreLayerCollision(8,9,true);
                GetComponent<UnityEngine.SpriteRenderer>().sprite = TimeMaterial;
				break;
        }
        
    }

	public override void OnPauseGameExecuted()
	{
        base.OnPauseGameExecuted();
	    // Both velocities are read before the body becomes kinematic and is zeroed; reading them
	    // afterwards would save zeros.
	    savedVelocity = GetComponent<UnityEngine.Rigidbody2D>().velocity;
	    savedAngularVelocity = GetComponent<UnityEngine.Rigidbody2D>().angularVelocity;
	    GetComponent<UnityEngine.Rigidbody2D>().isKinematic = true;
	    GetComponent<UnityEngine.Rigidbody2D>().velocity = UnityEngine.Vector2.zero;
	    GetComponent<UnityEngine.Rigidbody2D>().angularVelocity = 0;

	}

	public override void OnResumeGameExecuted()
	{
        base.OnResumeGameExecuted();
	    GetComponent<UnityEngine.Rigidbody2D>().isKinematic = false;
	    GetComponent<UnityEngine.Rigidbody2D>().velocity = savedVelocity;
	    GetComponent<UnityEngine.Rigidbody2D>().angularVelocity = savedAngularVelocity;

	}

	public override void startPosChanged(UnityEngine.Vector3 value)
	{
		base.startPosChanged(value);
		transform.position = value;
		// The starting drift is random: x from -0.3 to 0.3 and y from -0.1 to 0, so the bubble
		// never starts moving upward. The Vector3 converts to Vector2, which drops z.
		GetComponent<UnityEngine.Rigidbody2D>().velocity = new UnityEngine.Vector3(UnityEngine.Random.Range(-0.3f, 0.3f), UnityEngine.Random.Range(-0.1f, 0f), 0);
	}

	private void OnTriggerEnter2D(UnityEngine.Collider2D other)
    {
        // The collider is matched by its exact, case-sensitive GameObject name.
        if (other.name == "Ceiling")
	    {
		    Bubble.InGameOverZone = true;
	    }
    }

    private void OnTriggerStay2D(UnityEngine.Collider2D other)
    {
	    // While the overlap lasts, this sets the flag again on every physics step.
	    if (other.name == "Ceiling")
	    {
		    Bubble.InGameOverZone = true;
	    }
    }

	private void OnTriggerExit2D(UnityEngine.Collider2D other)
    {
	    if (other.name == "Ceiling")
	    {
		    Bubble.InGameOverZone = false;
	    }
    }

	private void Update()
	{
		if (((Bubble.ParentBubblePopGame.GameState) is Playing))
		{
			if (Bubble.InGameOverZone)
			{
				// The check runs before deltaTime is added, so at 60 fps the game ends on about
				// the 181st frame in the zone. The timer is not reset after that, so GameOver
				// executes again each frame for as long as the state stays Playing.
				if (TimeInGameOverArea > 3)
				{
					Bubble.ParentBubblePopGame.LastBubbleType = BubbleType.Death;
					Bubble.ParentBubblePopGame.GameOver.Execute(Bubble.ParentBubblePopGame);
				}
				TimeInGameOverArea += UnityEngine.Time.deltaTime;
			}
			else
			{
				TimeInGameOverArea = 0;
			}
		}
		else
		{
			TimeInGameOverArea = 0;
		}
	}

}
