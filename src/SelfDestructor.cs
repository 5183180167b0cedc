using UnityEngine;

/// <summary>
/// Destroys its object as soon as the flag is set, from code or an animation.
/// </summary>
public class SelfDestructor : MonoBehaviour 
{
	public bool destroySelf;
	
	// Update is called once per frame
	void Update () 
	{
		if (destroySelf)
		{
			Destroy(gameObject);
		}
	}
}
