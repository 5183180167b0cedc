/*
 * Drives one spawned falling object. On start it spins the first rigidbody under the first child,
 * schedules its own destruction after 12 seconds and mutes the break sound when sound is off.
 * After 8 seconds it turns off gravity and colliders on its parts and slides the object downward.
 * playBreakSound plays the sound at most once per object.
 */
using UnityEngine;

public class FallingObject : MonoBehaviour 
{
	private float timeToRemoveComponents = 8;
	private float timeToDestroy = 12;
	
	public bool destructed;
	private Rigidbody[] partBodies;
	private Collider[] partColliders;
	private float removeTimer;
	private AudioSource breaksound;
	private bool soundPlayed;
	
	// Use this for initialization
	void Start () 
	{
		breaksound = GetComponent<AudioSource>();
		partBodies = transform.GetChild(0).GetComponentsInChildren<Rigidbody>();
		partBodies[0].angularVelocity = new Vector3(UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-15, 15), UnityEngine.Random.Range(-15, 15));
		partColliders = transform.GetChild(0).GetComponentsInChildren<Collider>();
		
		Destroy(gameObject, timeToDestroy);
		
		// In scene 0 soundPlayed starts out true, so playBreakSound never plays there.
		if (Application.loadedLevel == 0)
		{
			soundPlayed = true;
		}
		
		if (Menu.soundSetting == 0)
		{
			breaksound.volume = 0f;
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (removeTimer < timeToRemoveComponents)
		{
			removeTimer += Time.deltaTime;
		}
		else
		{
			foreach(Rigidbody rb in partBodies)
			{
				rb.useGravity = false;
			}
			
			foreach(Collider c in partColliders)
			{
				c.enabled = false;
			}
			
			transform.position = Vector3.MoveTowards(transform.position, transform.position + Vector3.down * 3f, Time.deltaTime * 2f);
		}
	}
	
	public void playBreakSound()
	{
		if (!soundPlayed)
		{
			breaksound.Play();
			soundPlayed = true;
		}
	}
}
