using UnityEngine;

/// <summary>
/// The in-game menu. Its State pauses the game and ends it.
/// </summary>
public class NGameMenu : MonoBehaviour {

	public enum NGameMenuState
	{
		Game,
		Pause,
		Won,
		Lost
	}

	public static NGameMenu Instance;

	/// <summary>
	/// The state of the menu.
	/// </summary>
	public NGameMenuState State;

	void Awake () {
		Instance = this;
		State = NGameMenuState.Game;
	}

	/// <summary>
	/// Pauses the game, or goes back to it from the pause.
	/// </summary>
	public void OnPauseButton_Click()
	{
		if (State==NGameMenuState.Game) State = NGameMenuState.Pause;
		else if (State==NGameMenuState.Pause) State = NGameMenuState.Game;
	}

	/// <summary>
	/// Raises the win event.
	/// </summary>
	public void OnWon()
	{
		State = NGameMenuState.Won;
	}

	/// <summary>
	/// Raises the lost event.
	/// </summary>
	public void OnLost()
	{
		State = NGameMenuState.Lost;
	}

	/// <summary>
	/// Reloads the current level.
	/// </summary>
	public void OnRestartButton_Click()
	{
		Application.LoadLevel(Application.loadedLevelName);
	}
}
