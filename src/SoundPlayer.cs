using UnityEngine;

/// <summary>
/// Plays the game's sounds through the AudioSource on its object.
/// </summary>
public class SoundPlayer : MonoBehaviour {

	public static SoundPlayer Instance;

	private AudioSource source;

	void Awake () {
		Instance = this;
		source = gameObject.GetComponent<AudioSource>();
	}

	/// <summary>
	/// Plays the clip once.
	/// </summary>
	public void Play(AudioClip clip)
	{
		source.PlayOneShot(clip);
	}
}
