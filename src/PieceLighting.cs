using UnityEngine;
using System.Collections.Generic;

public class PieceLighting : MonoBehaviour {

	public static PieceLighting Instance;

	public GameObject greenPrefub;
	public GameObject redPrefub;

	public List<GameObject> greenPieces = new List<GameObject>() ;
	public List<GameObject> redPieces = new List<GameObject>();

	// Use this for initialization
	void Start () {
		Instance = this;
	}
	
	/// <summary>
	/// Adds a green piece.
	/// </summary>
	public void AddGreenPiece(Vector3 pos)
	{
		GameObject add =  Instantiate(greenPrefub,pos, Quaternion.identity) as GameObject;
		greenPieces.Add (add);
		// Instantiate copies the prefab's active state, so each copy is switched on here. This
		// lets the prefab stay inactive as a template.
		add.SetActive(true);
	}
	
	/// <summary>
	/// Adds a red piece.
	/// </summary>
	public void AddRedPiece(Vector3 pos)
	{
		GameObject add =  Instantiate(redPrefub,pos, Quaternion.identity) as GameObject;
		redPieces.Add (add);
		add.SetActive(true);
	}
	
	
	/// <summary>
	/// Clears the green pieces.
	/// </summary>
	public void ClearGreen()
	{
		// Destroy takes effect at frame end, but the list is emptied at once. An empty list does
		// nothing.
		for (int i=0;i<greenPieces.Count;i++)
		{
			Destroy(greenPieces[i]);
		}
		greenPieces.Clear();
	}
	
	/// <summary>
	/// Clears the red pieces.
	/// </summary>
	public void ClearRed()
	{
		for (int i=0;i<redPieces.Count;i++)
		{
			Destroy(redPieces[i]);
		}
		redPieces.Clear();
	}
	
}
