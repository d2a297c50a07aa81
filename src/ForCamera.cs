using UnityEngine;

public class ForCamera : MonoBehaviour {

	/// <summary>
	/// The a x.
	/// </summary>
	public float angleX = 45;
	/// <summary>
	/// the angle Y.
	/// </summary>
	public float angleY;
	/// <summary>
	/// The minimum angle x.
	/// </summary>
	public float minAngleX = 35;
	/// <summary>
	/// The max angle x.
	/// </summary>
	public float maxAngleX = 80;
	/// <summary>
	/// The sense.
	/// </summary>
	public float sense = 1;
	/// <summary>
	/// The smooth koeff.
	/// </summary>
	public float smoothKoeff=1;

	/// <summary>
	/// The speed of angle x.
	/// </summary>
	private float angleSpeedX =0;
	/// <summary>
	/// The speed of angle y.
	/// </summary>
	private float angleSpeedY =0;

	/// <summary>
	/// Whether mouse down.
	/// </summary>
	private bool isMouseDown;
	/// <summary>
	/// The mouse position.
	/// </summary>
	private Vector2 mousePosition;
	

	// Use this for initialization
	void Start () {
		sense = Mathf.Max(0.45f -0.0003f*Screen.width, 0.05f);
	}
	
	// Update is called once per frame
	void Update () {
		//Global pause
		if (NGameMenu.Instance.State==NGameMenu.NGameMenuState.Game && ChessGameScene.Instance.State == ChessGameScene.GameState.Game)
		{
			//If platform is mobilephone
			#if UNITY_IPHONE || UNITY_ANDROID
			//Getting finger position like a mouse position
			if (Input.touchCount>0)
			{

				if (Input.GetTouch(0).phase == TouchPhase.Began)
				{
					isMouseDown = true;
					mousePosition =new Vector2(Input.GetTouch(0).position.x,Input.GetTouch(0).position.y);
				}
	

				if (Input.GetTouch(0).phase == TouchPhase.Ended || Input.GetTouch(0).phase == TouchPhase.Canceled)
				{
					isMouseDown = false;
				}

			}
			else isMouseDown = false;
			#else
			//For PC
			//Simply use of mouse
			if (Input.GetMouseButtonDown(0))
			{
				isMouseDown = true;
				mousePosition =new Vector2(Input.mousePosition.x,Input.mousePosition.y);
			}
			
			if (Input.GetMouseButtonUp(0))
			{
				isMouseDown=false;
			}
			#endif
			
			//If mouse down rotate camera
			if(isMouseDown)
			{
				#if UNITY_IPHONE || UNITY_ANDROID
				Vector2 v =new Vector2(Input.GetTouch(0).position.x-mousePosition.x,Input.GetTouch(0).position.y-mousePosition.y);
				#else
				Vector2 v =new Vector2(Input.mousePosition.x-mousePosition.x,Input.mousePosition.y-mousePosition.y);
				#endif
				
				//if finger moves with some speed
				if (sense*v.sqrMagnitude>5)
				{
					//Rotate camera
					angleX = Mathf.Clamp(angleX-sense*v.y,minAngleX,maxAngleX);
					angleY += sense*v.x;
					if (angleY>360) angleY-=360;
					if (angleY<0) angleY+=360;
					mousePosition+=v;
				}
			}
		}
	}

	void FixedUpdate()
	{
		//Global pause
		if (NGameMenu.Instance.State==NGameMenu.NGameMenuState.Game && ChessGameScene.Instance.State == ChessGameScene.GameState.Game)
		{
			Rotate(Time.fixedDeltaTime);
		}
	}


	/// <summary>
	/// Rotate the specified deltaT (fiexed time speed).
	/// </summary>
	private void Rotate(float deltaT)
	{
		
		
		
		float cX = Mathf.SmoothDamp(transform.localEulerAngles.x,angleX,ref angleSpeedX,smoothKoeff*deltaT);
		float cY = Mathf.SmoothDampAngle(transform.localEulerAngles.y,angleY,ref angleSpeedY,smoothKoeff*deltaT);
		cX = Mathf.Clamp(cX,minAngleX,maxAngleX);
		transform.localEulerAngles = new Vector3(cX, cY, 0);
	}
	
}
