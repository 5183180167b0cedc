/*
 * Animates the menu backdrop: it spins mainObject about a random axis at 45 degrees per second and
 * drops a random falling prefab from height 15 every 2 seconds. productionTimer starts above
 * productionTime, so the first object spawns on the first frame.
 */
using UnityEngine;

public class MainScene : MonoBehaviour {

	public Transform mainObject;
	public Transform[] fallingObjects;
	private Vector3 rotateDirection;
	private float productionTime = 2f;
	private float productionTimer = 2.5f;
	
	// Use this for initialization
	void Start () {
		Time.timeScale = 1;
		rotateDirection = new Vector3(Random.Range (-4, 4), Random.Range(-4, 4), Random.Range(-4, 4));
	}
	
	// Update is called once per frame
	void Update () {
		mainObject.RotateAround(mainObject.transform.position, rotateDirection, 45 * Time.deltaTime);
		
	    if (productionTimer < productionTime)
    	{
    		productionTimer += Time.deltaTime;
    	}
    	else
    	{
			int randomObject = Random.Range(0, fallingObjects.Length);
			Transform fo = Instantiate(fallingObjects[randomObject], new Vector3(0, 15, 0), Quaternion.identity) as Transform;
			fo.gameObject.SetActive(true);
			productionTimer = 0f;
		}
	}
}
