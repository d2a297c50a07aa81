using UnityEngine;

/// <summary>
/// Application settings, kept in PlayerPrefs like ChessSetting's.
/// </summary>
public class AppSettings : MonoBehaviour {

	/// <summary>
	/// Whether the banner shows. An unset value means shown.
	/// </summary>
	public static bool Banner{
		get{return (PlayerPrefs.GetInt("Banner",1)>0);}
	}
}
