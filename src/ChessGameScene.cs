using UnityEngine;

/// <summary>
/// Drives what is visible each frame from State: the stage intro, the board, the back button and
/// the next-stage button. Also handles win, loss and stage jumps.
/// </summary>
public class ChessGameScene : MonoBehaviour {

	public static ChessGameScene Instance;
	/// <summary>
	/// The state of the game.
	/// </summary>
	public GameState State;

	public UISprite centerSprite;
	public UISprite nextLevelButton;
	public UISprite backButton;
	public UIWidget topWidget;
	public UILabel centerLabel; 
	public UILabel topLabel; 
	public AudioClip winSound;
	public AudioClip looseSounde;
	public AudioClip checkSound;
	public AudioClip iceSound;
	public AudioClip fireSound;

	/// <summary>
	/// The level.
	/// </summary>
	public int level;

	/// <summary>
	/// Enables introduction level.
	/// </summary>
	private bool intro;
	/// <summary>
	/// Timer for introduction level.
	/// </summary>
	private float introTimer;
	/// <summary>
	/// Timer for next level button phasing.
	/// </summary>
	private float nextLevelTimer;
	/// <summary>
	/// Flag fot take back.
	/// </summary>
	public bool TakeBackFlag;

	
	public enum GameState{
		Begin,
		Game,
		End,
		None
	}

	public enum ChessSounds {
		Check,
		Win,
		Loose,
		Ice,
		Fire
	}

	public UISprite buttonIII;
	public UISprite buttonII;
	public UISprite buttonI;
	private Color colorTop_III = new Color (255f/255,90f/255,0f/255); 
	private Color colorBottom_III = new Color (90f/255,32f/255,0f/255); 
	private Color colorTop_II = new Color (146f/255,219f/255,255f/255); 
	private Color colorBottom_II = new Color (48f/255,71f/255,84f/255); 
	private Color colorTop_I = new Color (255f/255,255f/255,255f/255); 
	private Color colorBottom_I = new Color (255f/255,248f/255,0f/255); 
	// Use this for initialization
	void Start () {
		// Clock and ForCamera read State through this field.
		ChessGameScene.Instance = this;
		State = GameState.Begin;
		
		level = ChessSetting.Level;
		
		// Only stages 1 to 3 restyle the labels. Any other value, including 4, which the Level
		// setter allows, keeps the labels as set in the scene.
		if (level == 3)
		{
			centerLabel.text = "III";
			topLabel.text = "III";
			centerLabel.gradientBottom = colorBottom_III;
			centerLabel.gradientTop    = colorTop_III;
			topLabel.gradientBottom    = colorBottom_III;
			topLabel.gradientTop       = colorTop_III;
		}else if (level == 2)
		{
			centerLabel.text = "II";
			topLabel.text = "II";
			centerLabel.gradientBottom = colorBottom_II;
			centerLabel.gradientTop    = colorTop_II;
			topLabel.gradientBottom    = colorBottom_II;
			topLabel.gradientTop       = colorTop_II;
		}else if (level == 1)
		{
			centerLabel.text = "I";
			topLabel.text = "I";
			centerLabel.gradientBottom = colorBottom_I;
			centerLabel.gradientTop    = colorTop_I;
			topLabel.gradientBottom    = colorBottom_I;
			topLabel.gradientTop       = colorTop_I;
		}

		// The intro flag is used up here. A reload that goes through neither GoLevel nor the menu
		// start (both set it true) goes straight to Game.
		intro = ChessSetting.LevelIntro;
		ChessSetting.LevelIntro = false;
		introTimer = 0;
		nextLevelTimer = 0;
	}
	
	// Update is called once per frame
	void Update () {

		
		

		if (NGameMenu.Instance.State==NGameMenu.NGameMenuState.Game)
		{
			switch (State)
			{
			case GameState.Begin:
				//Chess field is hidden
				if (topWidget.gameObject.activeSelf) topWidget.gameObject.SetActive(false);
				//If button hides - hide him
				if (nextLevelButton.gameObject.activeSelf) nextLevelButton.gameObject.SetActive(false);
				//if back button showed, hide him
				if(backButton.gameObject.activeSelf) backButton.gameObject.SetActive(false);
				//If level has introduction
				if (intro)
				{
					//Enable level Introduction
					if (!centerSprite.gameObject.activeSelf) centerSprite.gameObject.SetActive(true);
					// The intro lasts four seconds: fade in from 0 to 1 s, full from 1 to 3 s,
					// fade out from 3 to 4 s. At introTimer 0.5 alpha is 0.5, and at 3.25 it is
					// 0.75.
					if (introTimer<1f)
					{
						//First second blur shade
						centerSprite.alpha=Mathf.Clamp01(introTimer);
					}
					else if (introTimer<3f)
					{
						//Than one second showed
						centerSprite.alpha=1f;
					}
					else if (introTimer<4f)
					{
						//Than one second blur
						centerSprite.alpha=Mathf.Clamp01(4f-introTimer);
					}else
					{
						//Now introduction finished
						centerSprite.gameObject.SetActive(false);
						topWidget.gameObject.SetActive(true);
						State = GameState.Game;
						introTimer=0;
					}
					introTimer+=Time.deltaTime;
				}
				else
				{
					//No introduction
					centerSprite.gameObject.SetActive(false);
					topWidget.gameObject.SetActive(true);
					State = GameState.Game;
				}
				break;
			case GameState.Game:
				//Level started
				//Hide level introduction
				if (centerSprite.gameObject.activeSelf) centerSprite.gameObject.SetActive(false);
				//Show chess field
				if (!topWidget.gameObject.activeSelf) topWidget.gameObject.SetActive(true);
				//Hide next level button
				if (nextLevelButton.gameObject.activeSelf) nextLevelButton.gameObject.SetActive(false);
				//Show back button
				if (!backButton.gameObject.activeSelf) backButton.gameObject.SetActive(true);
				break;
			// OnWon sets this state after a win above stage 1. nextLevelTimer is reset only in
			// Start, so the one-second fade-in plays once per scene load.
			case GameState.End:
				//Level has been finished
				//Hide introduction
				if (centerSprite.gameObject.activeSelf) centerSprite.gameObject.SetActive(false);
				//Hide chess field
				if (topWidget.gameObject.activeSelf) topWidget.gameObject.SetActive(false);
				//Hide back button
				if(backButton.gameObject.activeSelf) backButton.gameObject.SetActive(false);
				//Show next level button
				if (!nextLevelButton.gameObject.activeSelf) nextLevelButton.gameObject.SetActive(true);
				//Make phasing button
				if (nextLevelTimer<1f)
				{
					nextLevelButton.alpha=Mathf.Clamp01(nextLevelTimer);
					nextLevelTimer+=Time.deltaTime;
				}
				else
				{
					nextLevelButton.alpha=1f;
				}
				break;
			default:
				//Game state error, hide all secondary
				if (centerSprite.gameObject.activeSelf) centerSprite.gameObject.SetActive(false);
				if (topWidget.gameObject.activeSelf) topWidget.gameObject.SetActive(false);
				if (nextLevelButton.gameObject.activeSelf) nextLevelButton.gameObject.SetActive(false);
				if(backButton.gameObject.activeSelf) backButton.gameObject.SetActive(false);
				break;
			}
			//Level buttons hidden while playing
			if (buttonIII.gameObject.activeSelf) buttonIII.gameObject.SetActive(false);
			if (buttonII.gameObject.activeSelf) buttonII.gameObject.SetActive(false);
			if (buttonI.gameObject.activeSelf) buttonI.gameObject.SetActive(false);
		}
		else{
			//All sprites hided, when game is not in playing state
			if (centerSprite.gameObject.activeSelf) centerSprite.gameObject.SetActive(false);
			if (topWidget.gameObject.activeSelf) topWidget.gameObject.SetActive(false);
			if (nextLevelButton.gameObject.activeSelf) nextLevelButton.gameObject.SetActive(false);
			if(backButton.gameObject.activeSelf) backButton.gameObject.SetActive(false);
		}


		// This runs after the block above, so it has the final say on whether the stage buttons
		// show in Pause.
		if (NGameMenu.Instance.State==NGameMenu.NGameMenuState.Pause)
		{
			//Global menu button showed when game paused
			if (!buttonIII.gameObject.activeSelf) buttonIII.gameObject.SetActive(true);
			if (!buttonII.gameObject.activeSelf) buttonII.gameObject.SetActive(true);
			if (!buttonI.gameObject.activeSelf) buttonI.gameObject.SetActive(true);
		}else{
			//Hide button
			if (buttonIII.gameObject.activeSelf) buttonIII.gameObject.SetActive(false);
			if (buttonII.gameObject.activeSelf) buttonII.gameObject.SetActive(false);
			if (buttonI.gameObject.activeSelf) buttonI.gameObject.SetActive(false);
		}
	}
	/// <summary>
	/// Raises the take back event.
	/// </summary>
	public void OnTakeBack()
	{
		// Only raises the flag; nothing in this class clears it.
		TakeBackFlag = true;
	}

	/// <summary>
	/// Raises the win event.
	/// </summary>
	public void OnWon ()
	{
		// Stages count down. A win at 3 moves to 2, and a win at 2 moves to 1. A win at stage 1 is
		// the last one and goes to the menu's win handling. The decrement is saved before the End
		// screen shows.
		if(ChessSetting.Level>1)
		{
			ChessSetting.Level--;
			Instance.State = GameState.End;
		}else
		{
			NGameMenu.Instance.OnWon();
		}
		SoundPlayer.Instance.Play(winSound);
	}

	/// <summary>
	/// Raises the lost event.
	/// </summary>
	public void OnLost ()
	{
		NGameMenu.Instance.OnLost();
		SoundPlayer.Instance.Play(looseSounde);
	}

	
	/// <summary>
	/// Sets the level.
	/// </summary>
	public void GoLevel(int lvl)
	{
		// Both the working stage and the saved progress are set. Level clamps to 1..4, but
		// CurrentLevel stores lvl as given. The intro flag is raised before the restart so the
		// reloaded scene shows the intro.
		ChessSetting.Level = lvl;
		ChessSetting.CurrentLevel = lvl;
		ChessSetting.LevelIntro = true;
		NGameMenu.Instance.OnRestartButton_Click();
	}

	public void Go_III()
	{
		GoLevel (3);
	}

	public void Go_II()
	{
		GoLevel (2);
	}
	public void Go_I()
	{
		GoLevel (1);
	}



	/// <summary>
	/// Plays the sound.
	/// </summary>
	public void PlaySound(ChessSounds snd)
	{
		// Only Check, Ice and Fire map to clips here. OnWon and OnLost play their own clips.
		switch (snd)
		{
		case ChessSounds.Check:
			SoundPlayer.Instance.Play(checkSound);
			break;
		case ChessSounds.Ice:
			SoundPlayer.Instance.Play(iceSound);
			break;
		case ChessSounds.Fire:
			SoundPlayer.Instance.Play(fireSound);
			break;

		}
	}
}
