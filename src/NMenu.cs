using UnityEngine;

/// <summary>
/// The main menu.
/// </summary>
public class NMenu : MonoBehaviour {

	public static NMenu Instance;

	void Awake () {
		Instance = this;
	}

	/// <summary>
	/// Loads the game level.
	/// </summary>
	public void OnPlayButton_Click()
	{
		Application.LoadLevel("Game");
	}
}
