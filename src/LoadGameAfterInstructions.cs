using UnityEngine;

/// <summary>
/// Once the instructions animation reaches its final state, loads the game scene.
/// </summary>
public class LoadGameAfterInstructions : MonoBehaviour 
{

	public Animator instructions;
	public GameObject loadingPanel;

	// Use this for initialization
	void Start () 
	{
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (instructions.GetCurrentAnimatorStateInfo(0).IsName("InstructionsFinished"))
		{
			loadingPanel.SetActive(true);
			Application.LoadLevel(1);
		}
	}
}
