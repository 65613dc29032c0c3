/*
 * Drives the visible side of a bubble-popping game. It switches between six display panels when
 * the game state changes, keeps the score, top-score, combo and time labels up to date, spawns pop
 * effects when bubbles are removed, and turns touches into pop commands. State changes arrive
 * through GameStateChanged. It finds the panel that is active now and runs a coroutine that pops
 * that panel's elements one at a time, then EnableDesiredState shows the panel for the new state.
 * Each frame, Update sends new touches to CheckTouch, which hit-tests the world and calls
 * ExecutePopBubble. Bubbles later removed from the collection come back through BubblesRemoved,
 * which spawns a matching effect and destroys the view. Every effect comes from
 * CFX_SpawnSystem.GetNextObject and is kept in the shared bubbleEffect field only until the next
 * spawn.
 */
using System.Collections;
using Invert.StateMachine;
using System;
using UnityEngine;
using UnityEngine.UI;
					
public partial class BubblePopGameView : BubblePopGameViewViewBase
{
	/// <summary>
	/// The six panel roots, one per game state. GameStateChanged checks them in this order (menu,
	/// game over, pause, play, settings, stats), and the first active one decides which transition
	/// runs.
	/// </summary>
	public Transform _GameOverDisplay;
	public Transform _MenuDisplay;
	public Transform _PauseDisplay;
	public Transform _PlayDisplay;
	public Transform _SettingsDisplay;
	public Transform _StatsDisplay;
	/// <summary>
	/// The current score, top score, top combo and top time each appear on more than one panel.
	/// Each change handler writes every copy, so whichever panel is shown next is already current.
	/// </summary>
	public Text scorePlayingText;
	public Text scorePausedText;
	public Text scoreGameOverText;
	public Text topScoreGameOverText;
	public Text topScoreStatsText;
	public Text topComboGameOverText;
	public Text topComboStatsText;
	public Text topTimeGameOverText;
	public Text topTimeStatsText;
	/// <summary>
	/// The seven textures that can be put on a spawned effect's material. Transitions and
	/// PopBubbleEffect pick one per effect, and each bubble type has its own.
	/// </summary>
	public Texture BubbleEffect1;
	public Texture BubbleEffect2;
	public Texture BubbleEffect3;
	public Texture BubbleEffect4;
	public Texture BubbleEffect5;
	public Texture BubbleEffect6;
	public Texture BubbleEffect7;
	public GameObject BubblePopEffect;
	/// <summary>
	/// Background and score-label colours, matched by index to bubble types Color1 to Color3 in
	/// CheckTouch.
	/// </summary>
	public Color BGColor1; 
	public Color BGColor2; 
	public Color BGColor3;
	public Color ScoreColor1; 
	public Color ScoreColor2; 
	public Color ScoreColor3;
	/// <summary>
	/// Text colours for the combo text on pop effects of Color1 to Color3 bubbles, set in
	/// PopBubbleEffect.
	/// </summary>
	public Color EffectScoreColor1;
	public Color EffectScoreColor2;
	public Color EffectScoreColor3;
	/// <summary>
	/// Holds the model of the bubble most recently hit in CheckTouch. It is overwritten on every
	/// hit.
	/// </summary>
	private BubbleViewModel thisBubble;
	/// <summary>
	/// Shared by every method that spawns an effect. Each spawn assigns it again right before its
	/// settings are applied, so it only refers to the latest spawned object.
	/// </summary>
	private GameObject bubbleEffect;
	private ComboTextEffect textEffect;
	/// <summary>
	/// Child elements of the panels. A transition hides each one behind its own pop effect, then
	/// turns all of them back on once the panel root is off, so the panel is whole the next time it
	/// is shown.
	/// </summary>
	public Transform MenuTitle;
	public Transform MenuButton1;
	public Transform MenuButton2;
	public Transform MenuButton3;
	public Transform GameOverCombo;
	public Transform GameOverTopScore;
	public Transform GameOverTime;
	public Transform GameOverScoreText;
	public Transform GameOverSocial;
	public Transform GameOverRetry;
	public Transform GameOverMainMenu;
	public Transform PausedScoreText;
	public Transform PausedResume;
	public Transform PausedQuit;
	public Transform PlayingPause;
	public Transform PlayingScoreText;
	public Transform SettingsSound;
	public Transform SettingsMenu;
	public Transform StatsCombo;
	public Transform StatsTopScore;
	public Transform StatsTime;
	public Transform StatsSocial;
	public Transform StatsMainMenu;
	/// <summary>
	/// Stays false until the first GameStateChanged call. That first call only sets it, so no
	/// transition runs for the starting state. Every later call runs one.
	/// </summary>
	private bool OnStartupDontDo;
	/// <summary>
	/// Two backgrounds for the sound toggle. SoundSwitchExecuted keeps exactly one of them active.
	/// </summary>
	public Transform SoundOnBack;
	public Transform SoundOffBack;
	/// <summary>
	/// Scratch values reused by TopTimeChanged on every call.
	/// </summary>
	private string time = string.Empty;
	private TimeSpan t;
	/// <summary>
	/// Counts touches in Update. Once it is true, the next counted touch ends the loop for that
	/// frame.
	/// </summary>
	private bool exitOnSecondTouch;
	
    public override void SoundSwitchExecuted()
    {
        // MusicMuted is read only after the base call has run.
        base.SoundSwitchExecuted();
		this.BubbleGameSounds.PopBubbleSound();

		// The effect is placed at SoundOffBack whichever state results, and its text parts are
		// switched off so only the bubble burst shows.
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = SoundOffBack.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		// MusicMuted of 0 shows the "on" background with texture 5. Any other value shows the
		// "off" background with texture 3.
		if(BubblePopGame.MusicMuted == 0) 
		{
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect5;
			SoundOffBack.gameObject.SetActive(false);
			SoundOnBack.gameObject.SetActive(true);
		} 
		else 
		{
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect3;
			SoundOnBack.gameObject.SetActive(false);
			SoundOffBack.gameObject.SetActive(true);
		}
    }
    
    public override void SocialPostExecuted()
    {
        base.SocialPostExecuted();
		// Builds the share message from the current Score and TopScore and passes it to
		// NativeShare.Share.
		NativeShare.Share("I scored " + BubblePopGame.Score + " popping bubbles! My top score is " + BubblePopGame.TopScore + ".");
    }
    
    public override void GameStateChanged(State value)
    {
        base.GameStateChanged(value);
		// The first call after start-up falls through to the else branch and only sets the flag,
		// so the starting panel appears without a pop-out animation.
		if(OnStartupDontDo)
		{		
			// The transition depends on the panel being left, not on the new state. If no panel is
			// active, no coroutine runs and EnableDesiredState is never called, so no panel is
			// turned on.
			if(_MenuDisplay.gameObject.activeSelf)
			StartCoroutine(MainMenuTransition(value));
			else if(_GameOverDisplay.gameObject.activeSelf)
			StartCoroutine(GameOverTransition(value));
			else if(_PauseDisplay.gameObject.activeSelf)
			StartCoroutine(PausedTransition(value));
			else if(_PlayDisplay.gameObject.activeSelf)
			StartCoroutine(PlayingTransition(value));
			else if(_SettingsDisplay.gameObject.activeSelf)
			StartCoroutine(SettingsTransition(value));
			else if(_StatsDisplay.gameObject.activeSelf)
			StartCoroutine(StatsTransition(value));
		}
		else
		{
			OnStartupDontDo = true;
		}
    }

	/// <summary>
	/// Pops the main menu in four steps, 0.05 s apart. The title gets three overlapping effects
	/// (textures 1 to 3), then each button gets one. The panel is then turned off, its children are
	/// restored and the panel for the new state is shown. The whole sequence lasts about 0.2 s.
	/// </summary>
	IEnumerator MainMenuTransition(State value)
	{
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = MenuTitle.position;
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = MenuTitle.position;
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect2;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = MenuTitle.position;
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect3;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		// The title is hidden after its effects have spawned, so the burst covers the point where
		// it vanishes.
		MenuTitle.gameObject.SetActive(false);
		
		// WaitForSeconds runs on scaled time, so a time scale of 0 would hold the transition here.
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = MenuButton1.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		MenuButton1.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = MenuButton2.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		MenuButton2.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect2;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = MenuButton3.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		
		MenuButton3.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect3;
		
		yield return new WaitForSeconds(0.05f);

		// The panel root goes off first, so turning the children back on does not show them. They
		// stay hidden until the panel is shown again.
		_MenuDisplay.gameObject.SetActive(false);
		MenuTitle.gameObject.SetActive(true);
		MenuButton1.gameObject.SetActive(true);
		MenuButton2.gameObject.SetActive(true);
		MenuButton3.gameObject.SetActive(true);
		
		EnableDesiredState (value);
	}
	
	/// <summary>
	/// Same pattern as MainMenuTransition for the game-over panel: seven elements, one effect each,
	/// 0.05 s apart, in the order top score, combo, time, score, social, retry, main menu.
	/// </summary>
	IEnumerator GameOverTransition(State value)
	{
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverTopScore.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverTopScore.gameObject.SetActive(false);
		
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect2;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
	
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverCombo.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverCombo.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverTime.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverTime.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect3;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverScoreText.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverScoreText.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect4;

		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverSocial.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverSocial.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverRetry.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverRetry.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;

		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = GameOverMainMenu.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		GameOverMainMenu.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);

		_GameOverDisplay.gameObject.SetActive(false);
		GameOverCombo.gameObject.SetActive(true);
		GameOverTopScore.gameObject.SetActive(true);
		GameOverTime.gameObject.SetActive(true);
		GameOverScoreText.gameObject.SetActive(true);
		GameOverSocial.gameObject.SetActive(true);
		GameOverRetry.gameObject.SetActive(true);
		GameOverMainMenu.gameObject.SetActive(true);
		
		EnableDesiredState (value);
	}
	
	/// <summary>
	/// Pops the pause panel's score label, resume button and quit button in that order, then
	/// restores them and shows the panel for the new state.
	/// </summary>
	IEnumerator PausedTransition(State value)
	{
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = PausedScoreText.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		PausedScoreText.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect4;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = PausedResume.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		PausedResume.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = PausedQuit.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		PausedQuit.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		
		_PauseDisplay.gameObject.SetActive(false);
		PausedScoreText.gameObject.SetActive(true);
		PausedResume.gameObject.SetActive(true);
		PausedQuit.gameObject.SetActive(true);
		
		EnableDesiredState (value);
	}

	/// <summary>
	/// Pops the pause button and then the score label of the play panel, then shows the panel for
	/// the new state. The final yield null only adds one more frame after the new panel is already
	/// active.
	/// </summary>
	IEnumerator PlayingTransition(State value)
	{
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = PlayingPause.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		PlayingPause.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = PlayingScoreText.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		PlayingScoreText.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect7;
		
		yield return new WaitForSeconds(0.05f);
		
		_PlayDisplay.gameObject.SetActive(false);
		PlayingPause.gameObject.SetActive(true);
		PlayingScoreText.gameObject.SetActive(true);
		
		EnableDesiredState (value);
		yield return null;
	}
	
	/// <summary>
	/// Pops the sound and menu entries of the settings panel, both with texture 4, then restores
	/// them and shows the panel for the new state.
	/// </summary>
	IEnumerator SettingsTransition(State value)
	{
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = SettingsSound.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		SettingsSound.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect4;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = SettingsMenu.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		SettingsMenu.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect4;
		
		yield return new WaitForSeconds(0.05f);
		
		_SettingsDisplay.gameObject.SetActive(false);
		SettingsSound.gameObject.SetActive(true);
		SettingsMenu.gameObject.SetActive(true);
		
		EnableDesiredState (value);
	}

	/// <summary>
	/// Pops the five stats elements in the order top score, combo, time, social, main menu, then
	/// restores them and shows the panel for the new state.
	/// </summary>
	IEnumerator StatsTransition(State value)
	{
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = StatsTopScore.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		StatsTopScore.gameObject.SetActive(false);
		
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect2;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = StatsCombo.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		StatsCombo.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = StatsTime.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		StatsTime.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect3;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();

		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = StatsSocial.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		StatsSocial.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		this.BubbleGameSounds.PopBubbleSound();
		
		bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
		bubbleEffect.transform.position = StatsMainMenu.position;
		bubbleEffect.GetComponent<ComboTextEffect>().enabled = false;
		bubbleEffect.GetComponentInChildren<Text>().enabled = false;
		StatsMainMenu.gameObject.SetActive(false);
		bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		
		yield return new WaitForSeconds(0.05f);
		
		_StatsDisplay.gameObject.SetActive(false);
		StatsCombo.gameObject.SetActive(true);
		StatsTopScore.gameObject.SetActive(true);
		StatsTime.gameObject.SetActive(true);
		StatsSocial.gameObject.SetActive(true);
		StatsMainMenu.gameObject.SetActive(true);
		
		EnableDesiredState (value);
	}
	
	/// <summary>
	/// Turns on only the panel that matches the type of the state. Each branch passes true, because
	/// it runs only when its own type test has passed. Turning panels off is left to the transition
	/// coroutines. A state that matches none of the six types shows nothing.
	/// </summary>
	void EnableDesiredState(State value)
	{
		if(value is MainMenu)
		_MenuDisplay.gameObject.SetActive(value is MainMenu);
		else if(value is GameOver)
		_GameOverDisplay.gameObject.SetActive(value is GameOver);
		else if(value is Paused)
        _PauseDisplay.gameObject.SetActive(value is Paused);
        else if(value is Playing)
		_PlayDisplay.gameObject.SetActive(value is Playing);
        else if(value is Settings)
        _SettingsDisplay.gameObject.SetActive(value is Settings);
        else if(value is Stats)
        _StatsDisplay.gameObject.SetActive(value is Stats);
	}

    public override void ScoreChanged(int value)
    {
        base.ScoreChanged(value);
		// The same value goes to the playing, paused and game-over labels, so the score shown
		// after a pause or game over matches the score during play.
		scorePlayingText.text = value.ToString();
		scorePausedText.text = value.ToString();
		scoreGameOverText.text = value.ToString();
    }

	public override void TopScoreChanged(int value)
	{
		base.TopScoreChanged(value);
		// The top score appears both on the game-over panel and on the stats panel.
		topScoreGameOverText.text = value.ToString();
		topScoreStatsText.text = value.ToString();
	}

	public override void TopComboChanged(int value)
	{
		base.TopComboChanged(value);
		// The top combo appears both on the game-over panel and on the stats panel.
		topComboGameOverText.text = value.ToString();
		topComboStatsText.text = value.ToString();
	}
	
	/// <summary>
	/// Seconds are shown as hh:mm:ss. For example, 3725.4 s becomes 01:02:05, with the fraction
	/// dropped. The hours count whole days too, so 90000 s shows 25:00:00.
	/// </summary>
	public override void TopTimeChanged(float value)
	{
		base.TopTimeChanged(value);
		t = TimeSpan.FromSeconds(value);
		 // D2 pads each field to at least two digits and never truncates, so 360000 s (100 hours)
		 // prints as 100:00:00.
		 time = string.Format("{0:D2}:{1:D2}:{2:D2}", (int)t.TotalHours, t.Minutes, t.Seconds); 
		topTimeGameOverText.text = time;
		topTimeStatsText.text = time;
	}

	public override ViewBase CreateBubblesView( BubbleViewModel item)
	{
		// Passes straight through to the base view creation for each bubble model.
		return base.CreateBubblesView( item);
	}

	public override void BubblesAdded(ViewBase item)
	{
		// Adds nothing beyond the base behaviour.
		base.BubblesAdded(item);
	}

	public override void BubblesRemoved(ViewBase item)
	{
		base.BubblesRemoved(item);
		
		// PopBubbleEffect reads the item's BubbleView and world position, so it runs before the
		// Destroy call.
		PopBubbleEffect(item);

		Destroy(item.gameObject);	
	}

	/// <summary>
	/// Spawns one effect at the removed bubble's position, chosen by its type. The texture map is
	/// Color1 to 1, Color2 to 2, Color3 to 3, Death to 4, Time to 5, Painter to 6 and Bomb to 7.
	/// Any other type spawns nothing.
	/// </summary>
	void PopBubbleEffect(ViewBase item, bool showText = true)
	{
		if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Color1)
		{
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			// The child Text is shown only if the last bubble type was neither Bomb nor Death and
			// the game is neither paused nor over.
			bubbleEffect.GetComponentInChildren<Text>().enabled = BubblePopGame.LastBubbleType == BubbleType.Bomb || BubblePopGame.LastBubbleType == BubbleType.Death || BubblePopGame.GameState is Paused || BubblePopGame.GameState is GameOver ? false : true;
			// ComboTextEffect needs the same conditions plus one more: LastBubbleType must equal
			// LastBubbleTypeColorOnly. For example, if both are Color2 while playing, the text and
			// the effect are both on. If LastBubbleType is Color2 and LastBubbleTypeColorOnly is
			// Color1, the Text is on but the effect is off.
			textEffect.enabled = BubblePopGame.LastBubbleType != BubblePopGame.LastBubbleTypeColorOnly || BubblePopGame.LastBubbleType == BubbleType.Bomb || BubblePopGame.LastBubbleType == BubbleType.Death || BubblePopGame.GameState is Paused || BubblePopGame.GameState is GameOver ? false : true;
			textEffect.SetTextColor(EffectScoreColor1);
			// IncScoreBonus is read at the moment of removal, so the number shown is the bonus
			// held by the game then.
			textEffect.SetTextValue(BubblePopGame.IncScoreBonus);
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect1;
		}
		else if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Color2)
		{
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			bubbleEffect.GetComponentInChildren<Text>().enabled = BubblePopGame.LastBubbleType == BubbleType.Bomb || BubblePopGame.LastBubbleType == BubbleType.Death || BubblePopGame.GameState is Paused || BubblePopGame.GameState is GameOver ? false : true;
			textEffect.enabled = BubblePopGame.LastBubbleType != BubblePopGame.LastBubbleTypeColorOnly || BubblePopGame.LastBubbleType == BubbleType.Bomb || BubblePopGame.LastBubbleType == BubbleType.Death || BubblePopGame.GameState is Paused || BubblePopGame.GameState is GameOver ? false : true;
			textEffect.SetTextColor(EffectScoreColor2);
			textEffect.SetTextValue(BubblePopGame.IncScoreBonus);
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect2;
		}
		else if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Color3)
		{
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			bubbleEffect.GetComponentInChildren<Text>().enabled = BubblePopGame.LastBubbleType == BubbleType.Bomb || BubblePopGame.LastBubbleType == BubbleType.Death || BubblePopGame.GameState is Paused || BubblePopGame.GameState is GameOver ? false : true;
			textEffect.enabled = BubblePopGame.LastBubbleType != BubblePopGame.LastBubbleTypeColorOnly || BubblePopGame.LastBubbleType == BubbleType.Bomb || BubblePopGame.LastBubbleType == BubbleType.Death || BubblePopGame.GameState is Paused || BubblePopGame.GameState is GameOver ? false : true;
			textEffect.SetTextColor(EffectScoreColor3);
			textEffect.SetTextValue(BubblePopGame.IncScoreBonus);
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect3;
		} 
		else if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Death) 
		{
			// Death, Bomb, Painter and Time pops always turn both text parts off. Only the texture
			// tells them apart.
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			bubbleEffect.GetComponentInChildren<Text>().enabled = false;
			textEffect.enabled = false;
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect4;
		} 
		else if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Bomb)
		{	
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			bubbleEffect.GetComponentInChildren<Text>().enabled = false;
			textEffect.enabled = false;

			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect7;
		} 
		else if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Painter) 
		{	
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			bubbleEffect.GetComponentInChildren<Text>().enabled = false;
			textEffect.enabled = false;
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect6;
		} 
		else if (item.GetComponent<BubbleView>().Bubble.Type == BubbleType.Time) 
		{	
			bubbleEffect = CFX_SpawnSystem.GetNextObject(BubblePopEffect);
			bubbleEffect.transform.position = item.transform.position;
			
			textEffect = bubbleEffect.GetComponent<ComboTextEffect>();
			bubbleEffect.GetComponentInChildren<Text>().enabled = false;
			textEffect.enabled = false;
			bubbleEffect.GetComponent<Renderer>().material.mainTexture = BubbleEffect5;
		}
	}
	
	/// <summary>
	/// All of the work happens before the only yield, so StartCoroutine runs the hit test and the
	/// pop at once, inside the Update call that started it.
	/// </summary>
	IEnumerator CheckTouch(Vector3 pos)
	{	
			// Converts the touch from screen pixels to world space and keeps x and y for the 2D
			// overlap test.
			wp = Camera.main.ScreenToWorldPoint(pos);
			touchPos = new Vector2(wp.x, wp.y);
			hit = Physics2D.OverlapPoint(touchPos);		
			// Only a collider whose GameObject is a BubbleView counts. A touch on empty space or
			// on another collider does nothing.
			if(hit!=null&&hit.transform.gameObject.IsView<BubbleView>()) 
			{
				thisBubble = hit.transform.gameObject.GetComponent<BubbleView>().Bubble;
				
				if (thisBubble.Type == BubbleType.Color1) 
				{
					// For a Color1 to Color3 bubble, the score label fades to the matching colour
					// over 1 s, ignoring alpha and following the time scale, and the camera
					// background switches to the matching colour at once.
					scorePlayingText.CrossFadeColor(ScoreColor1, 1f, false, false);
					Camera.main.backgroundColor = BGColor1;
				}
				else if (thisBubble.Type == BubbleType.Color2)
				{										
					scorePlayingText.CrossFadeColor(ScoreColor2, 1f, false, false);
					Camera.main.backgroundColor = BGColor2;
				}
				else if (thisBubble.Type == BubbleType.Color3) 
				{					
					scorePlayingText.CrossFadeColor(ScoreColor3, 1f, false, false);
					Camera.main.backgroundColor = BGColor3;
				}
				
					// Every bubble type that is hit gets here, so special bubbles are popped too,
					// just without a colour change. startPos is set to the bubble's world position
					// before the pop command runs.
					thisBubble.startPos = hit.transform.gameObject.transform.position;
					ExecutePopBubble(thisBubble);

			}
	
		yield return null;
	}
	
	public override void Awake()
	{
		// Stores the pause button's screen position, read once at start. Update ignores new
		// touches inside a square of 2 × 55 px around that point, so tapping pause does not also
		// pop a bubble behind it.
		NoTouchZone = Camera.main.WorldToScreenPoint(PlayingPause.position);
        // This value is a half-width in pixels. With the button at (900, 1700), touches with x in
        // (845, 955) and y in (1645, 1755) are skipped, both bounds exclusive.
        NoTouchSize = 55f;
	}

    private Vector3 wp;
    private Vector2 touchPos;
    private Collider2D hit;
    private int fingerCount;
    private Vector3 NoTouchZone;
    private float NoTouchSize;
    
	public override void Update()
	{	
		// Escape quits the application in any game state.
		if (Input.GetKeyDown(KeyCode.Escape)) 
		{
		Application.Quit();
		}

		// Touch input is handled only while the state is Playing.
		if (BubblePopGame.GameState is Playing)
		{
	    fingerCount = 0;
	    exitOnSecondTouch = false;

			foreach(Touch touch in Input.touches) 
			{
				if((touch.phase == TouchPhase.Began)) 
				{
	           	 	// A touch inside the no-touch square is skipped with continue, so it also
	           	 	// skips the counter below and does not use up one of the frame's two touches.
	           	 	if((touch.position.x > NoTouchZone.x - NoTouchSize) && (touch.position.x < NoTouchZone.x + NoTouchSize) && (touch.position.y > NoTouchZone.y - NoTouchSize) && (touch.position.y < NoTouchZone.y + NoTouchSize)) continue;
	           	 	
	           	 	// Only touches in the Began phase start a pop check, so a held or moving
	           	 	// finger pops once at most.
	           	 	StartCoroutine(CheckTouch(new Vector3(touch.position.x, touch.position.y, 0)));
	           	 }
				   
	           	 // The first counted touch sets the flag and the second returns, so at most two
	           	 // touches outside the pause area are looked at per frame. Touches that are not
	           	 // Began still count, even though they start no check.
	           	 if(exitOnSecondTouch)
				 {
					return;
				 }
				 exitOnSecondTouch = true;
			}
		}
	}
}
