/*
 * Sets the board's rotation on the first frame to the angles for the saved side, then removes
 * itself so this runs once.
 */
using UnityEngine;

public class BoardRotator : MonoBehaviour {

	public Vector3 whiteAngles;
	public Vector3 blackAngles;

	// Update is called once per frame
	void Update () {
		if (ChessSetting.Side == ChessSetting.Sides.White)
		{
			transform.localEulerAngles = whiteAngles;
			Destroy(this);
		}else{
			transform.localEulerAngles = blackAngles;
			Destroy(this);
		}
	}
}
