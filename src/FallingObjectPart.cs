using UnityEngine;

public class FallingObjectPart : MonoBehaviour 
{
	private FallingObject fo;

	// Use this for initialization
	void Start () 
	{
		fo = transform.parent.parent.GetComponent<FallingObject>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	/// <summary>
	/// Touching the object named "Bottom" before the object is marked destructed ends the game.
	/// </summary>
	void OnCollisionEnter(Collision collInfo)
	{
		if (collInfo.transform.name == "Bottom" && !fo.destructed)
		{
			GameManager.gameEnd = true;
		}
		
		fo.playBreakSound();
	}
}
