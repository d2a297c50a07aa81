using UnityEngine;

public class Clock : MonoBehaviour {

	public GameObject button_0;
	public GameObject button_1;

	public Transform arrow_0;
	public Transform arrow_1;

	/// <summary>
	/// The delta angle of the arrow.
	/// </summary>
	public float deltaAngle;

	/// <summary>
	/// The Z position.
	/// </summary>
	public float hight_top;
	public float hight_bottom;
	private float hight_0;
	private float hight_1;
	private float hight_0_velocity;
	private float hight_1_velocity;

	/// <summary>
	/// The color brightness.
	/// </summary>
	public float color_top;
	public float color_bottom;
	private float color_mid;
	private float color_0;
	private float color_1;
	private float color_0_velocity;
	private float color_1_velocity;

	/// <summary>
	/// The white player move.
	/// </summary>
	private bool isWhite;

	// Use this for initialization
	void Start () {
		isWhite = true;
		color_mid = (color_bottom+color_top)*0.5f;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		//Global pause
		if (NGameMenu.Instance.State==NGameMenu.NGameMenuState.Game && ChessGameScene.Instance.State == ChessGameScene.GameState.Game)
		{
			//Turn the arrow of the active side
			Transform arrow = isWhite? arrow_0:arrow_1;
			// The moving side's arrow turns backwards by deltaAngle degrees per second, wrapped
			// into 0..360.
			float newAngle = arrow.localEulerAngles.z-deltaAngle*Time.fixedDeltaTime;
			if (newAngle<0) newAngle+=360;
			arrow.localEulerAngles = new Vector3(0,90,newAngle);

			//Then make transition
			if (isWhite)
			{
				// Brightness eases toward color_bottom, then snaps to color_top once it falls
				// below color_mid+5, so the moving side pulses. With bottom 100 and top 200 it
				// falls to about 155 and jumps back to 200. A smoothing time of 60 steps is 1.2 s
				// at a 0.02 s step.
				color_0 = Mathf.SmoothDamp(color_0,color_bottom,ref color_0_velocity, 60*Time.fixedDeltaTime);
				if (color_0<color_mid+5) 
				{
					color_0 = color_top;
					color_0_velocity =0;
				}
				color_1 = color_bottom;
				hight_1 = hight_bottom;
				hight_0 = Mathf.SmoothDamp(hight_0,hight_top,ref hight_0_velocity,5*Time.fixedDeltaTime);
			}else
			{
				color_1 = Mathf.SmoothDamp(color_1,color_bottom,ref color_1_velocity, 60*Time.fixedDeltaTime);
				if (color_1<color_mid+5) 
				{
					color_1 = color_top;
					color_1_velocity = 0;
				}
				color_0 = color_bottom;
				hight_0 = hight_bottom;
				hight_1 = Mathf.SmoothDamp(hight_1,hight_top,ref hight_1_velocity,5*Time.fixedDeltaTime);
			}
			//Set parameters
			button_0.renderer.material.color = new Color(color_0*0.0039f,color_0*0.0039f,color_0*0.0039f);
			button_1.renderer.material.color = new Color(color_1*0.0039f,color_1*0.0039f,color_1*0.0039f);
			button_0.transform.localPosition = new Vector3(0,hight_0,button_0.transform.localPosition.z);
			button_1.transform.localPosition = new Vector3(0,hight_1,button_1.transform.localPosition.z);
		}
	}

	/// <summary>
	/// Sets the white.
	/// </summary>
	public void SetWhite()
	{
		// Clears every velocity so the new side eases from rest. Calling it for the side already
		// moving does nothing.
		if (!isWhite)
		{
			isWhite = true;
			color_0_velocity = 0;
			color_1_velocity = 0;
			hight_0_velocity = 0;
			hight_1_velocity = 0;
		}
	}

	/// <summary>
	/// Sets the black.
	/// </summary>
	public void SetBlack()
	{
		if (isWhite)
		{
			isWhite = false;
			color_0_velocity = 0;
			color_1_velocity = 0;
			hight_0_velocity = 0;
			hight_1_velocity = 0;
		}
	}
}
