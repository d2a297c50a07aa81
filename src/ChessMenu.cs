/*
 * Handles the main menu's side choice. Play hides the menu and shows two side buttons. Picking a
 * side saves it, aims the camera and starts play through NMenu. Back or Escape returns to the
 * menu.
 */
using UnityEngine;

public class ChessMenu : MonoBehaviour {

	ChessSetting.Sides side;
	public SmoothFollow cam;
	public Transform whiteSideTarget;
	public Transform blackSideTarget;
	public GameObject leftButton;
	public GameObject rightButton;
	public GameObject MenuWidget;

	public NMenu nmenu;

	private bool isSelectingSide;
	// Use this for initialization
	void Start () {
		side = ChessSetting.Side;
		SelectSide(side);

		// Each visit to the menu restarts Level from CurrentLevel, clamped to 1..4.
		ChessSetting.Level = Mathf.Clamp(ChessSetting.CurrentLevel,1,4);
		ChessSetting.LevelIntro = true;
		leftButton.SetActive(false);
		rightButton.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {

		// GetKey stays true while Escape is held, but Back clears isSelectingSide, so it runs once
		// per press.
		if (Input.GetKey(KeyCode.Escape)&&isSelectingSide) Back();
	}

	public void SelectSide(ChessSetting.Sides _side)
	{
		side = _side;
		if (side == ChessSetting.Sides.White) 
			cam.Target = whiteSideTarget;
		else
			cam.Target = blackSideTarget;
		
		ChessSetting.Side = side;
	}

	public void SelectWhite()
	{
		SelectSide(ChessSetting.Sides.White);
		NMenu.Instance.OnPlayButton_Click();

	}
	
	public void SelectBlack()
	{
		SelectSide(ChessSetting.Sides.Black);
		NMenu.Instance.OnPlayButton_Click();
	}

	public void OnPlayButton()
	{
		isSelectingSide = true;

		MenuWidget.SetActive(false);
		nmenu.enabled = false;
		leftButton.SetActive(true);
		rightButton.SetActive(true);
	}

	public void Back()
	{
		isSelectingSide = false;

		MenuWidget.SetActive(true);
		nmenu.enabled = true;
		leftButton.SetActive(false);
		rightButton.SetActive(false);
	}

}
