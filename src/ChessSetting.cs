using UnityEngine;

public class ChessSetting : MonoBehaviour {

	/// <summary>
	/// The sides.
	/// </summary>
	public enum Sides
	{
		White,
		Black
	};


	public static Sides Side{
		get{
			// Stored as 0 for White; any other value reads as Black.
			int side = PlayerPrefs.GetInt("Side",0);
			if (side==0)	return Sides.White;else return Sides.Black;
		}
		set{
			int side = 0; if (value==Sides.Black) side=1;
			PlayerPrefs.SetInt("Side",side);
		}
	}

	/// <summary>
	/// The level number.
	/// </summary>
	public static int Level{
		get{
			// Clamped to 1..4 on write but not on read; an unset value reads as stage 3.
			return PlayerPrefs.GetInt("Level",3);
		}
		set{
			PlayerPrefs.SetInt("Level",Mathf.Clamp(value,1,4));
		}
	}
	/// <summary>
	/// Is the need of level introduction.
	/// </summary>
	public static bool LevelIntro{
		get{
			// Any positive stored value counts as true; an unset value also means true.
			return (PlayerPrefs.GetInt("Intro",1)>0);
		}
		set{
			PlayerPrefs.SetInt("Intro",value?1:0);
		}
	}
	/// <summary>
	/// The last progress level of the player.
	/// </summary>
	public static int CurrentLevel
	{
		get{return PlayerPrefs.GetInt("CurrentLevel",3);}
		set{PlayerPrefs.SetInt("CurrentLevel",value);}
	}
}
