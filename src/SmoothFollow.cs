using UnityEngine;

/// <summary>
/// Eases the menu camera's position and angles toward Target's.
/// </summary>
public class SmoothFollow : MonoBehaviour {

	public Transform Target;

	/// <summary>
	/// The share of the way covered each second.
	/// </summary>
	public float damping = 3;

	void LateUpdate () {
		float t = damping*Time.deltaTime;
		transform.position = Vector3.Lerp(transform.position,Target.position,t);
		transform.localEulerAngles = Vector3.Lerp(transform.localEulerAngles,Target.localEulerAngles,t);
	}
}
