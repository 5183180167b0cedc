/*
 * Runs one round of the game scene. Each frame, Update counts down the resume overlay, spawns a
 * random falling prefab every 0.7 seconds and keeps the rewarded-ad continue button in step with
 * ad readiness. Once the static gameEnd flag is set, which FallingObjectPart does on a hit at the
 * bottom, spawning stops and the end panel is filled once. At that point the highscore and
 * played-game count are saved to PlayerPrefs and the results go to GameCenter. A finished rewarded
 * ad reloads the scene with wasContinued and savedScore set, and Start restores the score from
 * them.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class GameManager : MonoBehaviour {

    //ScoreUI Vars
    public Text scoreUI;
    public Animator scoreUIAnim;
    private int score;
    
    //Buttons & Panels
    public GameObject pausePanel;
    public Text resumeCounter;
    public GameObject loadingPanel;
    public GameObject gameEndFirstPanel;
    public Text gameEndFirstPanelTitle;
    public GameObject gameEndLastPanel;
    public GameObject gameEndPanel;
    public GameObject mainPanel;
    public Text gameEndScore;
    public GameObject continueButton;
    public GameObject endRestartButton;
    public GameObject helpPanel;
    
    //Vars
    private float productionTime = 0.7f;
    private float productionTimer;
    private int maxLeftXPos;
    private int maxRightXPos;
    private float afterResumeTimer = 3f;
    private Vector3 scaleCenter, partsStartPoint;
    /// <summary>
    /// This is shared with BackgroundController and FallingObjectPart; Start clears it because
    /// statics keep their value across scene loads.
    /// </summary>
    public static bool gameEnd = false;
    public static bool wasContinued;
    /// <summary>
    /// Carries the score across the reload after a finished ad; Start copies it back and then
    /// zeroes it.
    /// </summary>
    public static int savedScore;
    private float unloadAssetTimer;
    
    //Sounds
    public AudioSource musicSource, clickSource, scoreSource, gameEndSource;
	
	//Objects
	public Transform[] fallingObjects;
	
    void Start () {
    	Menu.Initialize ();
    	Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
	
		if (Menu.soundSetting == 1)
		{
			scoreSource.volume = 0.5f;
			clickSource.volume = 1f;
			gameEndSource.volume = 1f;
		}
		else
		{
			scoreSource.volume = 0f;
			clickSource.volume = 0f;
			gameEndSource.volume = 0f;
		}
		
		if (Menu.musicSetting == 1)
		{
			musicSource.volume = 0.5f;
		}
		else
		{
			musicSource.volume = 0f;
		}
		
		// Pause sets timeScale to 0, and that engine setting outlasts a scene reload, so it is
		// reset here.
		Time.timeScale = 1;
		gameEnd = false;
		
		Vector3 screenPos = Camera.main.WorldToViewportPoint(transform.position);
        screenPos.x = Mathf.Clamp01(1f);
 
        screenPos.x = Mathf.Clamp01(0f);
        
        //9:16
        maxLeftXPos = -2;
        // Together with maxLeftXPos of -2, this bounds ObjectCreator's random spawn x to between
        // -2.5 and 2.
        maxRightXPos = 2;
        
        scaleCenter = new Vector3(0, -6.5f, 0);
        partsStartPoint = new Vector3(0, 20, 0);
        
        if (wasContinued)
        {
        	score = savedScore;
			savedScore = 0;
        
        	scoreUI.text = score.ToString();
        }
    }

    void Update () {
	    ResumeCounter();
		ObjectCreator();
		
		// Retries ad initialization every frame until the SDK reports that it is initialized.
		if (!Advertisement.isReady() && !Advertisement.isInitialized)
		{
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		
		// Continue is offered only if no continue has been used in this run, and the restart
		// button shifts left to make room beside it.
		if (Advertisement.IsReady())
		{
			if (!wasContinued)
			{
				continueButton.SetActive (true);
			        endRestartButton.transform.localPosition = new Vector3(-84.5f, -90, 0);
			}
			else
			{
				continueButton.SetActive (false);
				endRestartButton.transform.localPosition = new Vector3(0, -90, 0);
			}
		}
		
		// Unused assets are released every 120 seconds of scaled time, so the count does not
		// advance while the game is paused.
		unloadAssetTimer += Time.deltaTime;
		if (unloadAssetTimer >= 120)
		{
			Resources.UnloadUnusedAssets();
			unloadAssetTimer = 0;
		}
    }
    
    /// <summary>
    /// Runs while the countdown text is shown after Resume. It uses unscaled time because timeScale
    /// is still 0, and counts at double speed, so the 3-2-1 display lasts about 1.5 seconds; e.g. a
    /// timer of 2.4 shows 3. Below 0 the game resumes and the timer is reset for the next pause.
    /// </summary>
    private void ResumeCounter()
    {
    	
    	if (resumeCounter.gameObject.activeInHierarchy)
    	{
    	   	if (afterResumeTimer >= 0)
    	   	{
				afterResumeTimer -= Time.unscaledDeltaTime * 2;
				int val = Mathf.FloorToInt(afterResumeTimer) + 1;	
				resumeCounter.text = val.ToString();
    	   	}
    	   	else
    	   	{
    	   		resumeCounter.gameObject.SetActive(false);
    	   		Time.timeScale = 1;
    	   		AudioListener.pause = false;
    	   		afterResumeTimer = 3f;
    	   	}
		}
    }
    
    private void ObjectCreator()
    {
    	// The end panel's active state works as a run-once guard, so the score save, playedGames
    	// increment and reports happen only on the first end frame.
    	if (gameEnd)
    	{
    		if (mainPanel.activeInHierarchy)
    		{
    			mainPanel.SetActive(false);
    		}
    		
    		if (!gameEndPanel.activeInHierarchy)
    		{
    			gameEndScore.text = score.ToString();
    			
    			// A score that only ties the highscore does not count as a new one.
    			if (score > Menu.highscore)
		        {
					Menu.highscore = score;
			    	PlayerPrefs.SetInt("highscore", Menu.highscore);
			    	gameEndFirstPanelTitle.text = "New Highscore!";
    			}
    			
    			gameEndPanel.SetActive(true);
    			
    			Menu.playedGames ++;
	    		PlayerPrefs.SetInt("playedGames", Menu.playedGames);
    			
    			//Report results in GameCenter
    			GameCenter.ReportHighscore();
    			checkAchievements();
    		}
    		
    		return;
    		
    	}
    	
    	// Each spawn places the prefab at scaleCenter, and its first child, the falling part, gets
    	// a random x offset at local height 20.
    	if (productionTimer < productionTime)
    	{
    		productionTimer += Time.deltaTime;
    	}
    	else
    	{
			int randomObject = Random.Range(0, fallingObjects.Length);
			Transform fo = Instantiate(fallingObjects[randomObject], scaleCenter, Quaternion.identity) as Transform;
			Transform part = fo.GetChild(0);
			Vector3 randomStartPoint = new Vector3(Random.Range(maxLeftXPos - 0.5f, maxRightXPos), 0f, 0);
			part.localPosition = partsStartPoint + randomStartPoint;
			
			fo.gameObject.SetActive(true);
			
			// One draw in eight adds a second object, moved 3 units toward the other side; e.g. x
			// = 1.2 becomes -1.8 and x = -0.4 becomes 2.6.
			if (Random.Range(0, 8) == 3)
			{
				randomObject = Random.Range(0, fallingObjects.Length);
				fo = Instantiate(fallingObjects[randomObject], scaleCenter, Quaternion.identity) as Transform;
				part = fo.GetChild(0);
				if (randomStartPoint.x > 0)
				{
					randomStartPoint.x -= 3;
				}
				else
				{
					randomStartPoint.x += 3;
				}
				part.localPosition = partsStartPoint + randomStartPoint;
			
				fo.gameObject.SetActive(true);
			}
			
			
			productionTimer = 0f;
		}
    }
    
    /// <summary>
    /// Game-count achievements fire only at the exact counts. Score tiers use &gt;=, so every lower
    /// tier is reported again, while 42 and 101 need exact scores.
    /// </summary>
    private void checkAchievements()    
    {
    	if (Menu.playedGames == 15)
		{
			GameCenter.Report15GamesAchievement();
		}
		if (Menu.playedGames == 50)
		{
			GameCenter.Report50GamesAchievement();
		}
		if (Menu.playedGames == 150)
		{
			GameCenter.Report150GamesAchievement();
		}
		if (Menu.playedGames == 500)
		{
			GameCenter.Report500GamesAchievement();
		}
		if (score >= 10)
		{
			GameCenter.ReportScore10Achievement();
		}
		if (score >= 25)
		{
			GameCenter.ReportScore25Achievement();
		}
		if (score >= 50)
		{
			GameCenter.ReportScore50Achievement();
		}
		if (score >= 75)
		{
			GameCenter.ReportScore75Achievement();
		}
		if (score >= 100)
		{
			GameCenter.ReportScore100Achievement();
		}
		if (score >= 150)
		{
			GameCenter.ReportScore150Achievement();
		}
		if (score >= 200)
		{
			GameCenter.ReportScore200Achievement();
		}
		if (score == 42)
		{
			GameCenter.ReportScore42Achievement();
		}
		if (score == 101)
		{
			GameCenter.ReportScore101Achievement();
		}
    }
    
    /// <summary>
    /// Besides updating the text, this plays the ScoreAdded animator state.
    /// </summary>
    public void AddScore(int value)
    {
    	score += value;
    	scoreUI.text = score.ToString();
    	scoreUIAnim.Play("ScoreAdded");
    }
    
    /// <summary>
    /// Only timeScale and the music are paused here; Resume leaves it to ResumeCounter to restore
    /// timeScale after the countdown.
    /// </summary>
    public void Pause()
    {
    	Time.timeScale = 0;
    	musicSource.Pause();
    	pausePanel.SetActive(true);
    }
    
    public void BackToMenu()
    {
		loadingPanel.SetActive(true);
		wasContinued = false;
    	Application.LoadLevel (0);
    }
    
    public void Restart()
    {
		loadingPanel.SetActive(true);
		wasContinued = false;
		Application.LoadLevel (Application.loadedLevel);
    }
    
    public void Resume()
    {
    	pausePanel.SetActive(false);
    	resumeCounter.gameObject.SetActive(true);
    	musicSource.UnPause();
    }
    
    /// <summary>
    /// This only shows the rewarded ad; the continue itself happens in AdResultCallback.
    /// </summary>
    public void Continue()
    { 
		if (Advertisement.isReady())
		{
			 var options = new ShowOptions {resultCallback = AdResultCallback};
		     Advertisement.Show ("rewardedVideoZone", options);
		}
    }
  	
  	public void GameEndOK()
  	{
  		gameEndFirstPanel.SetActive(false);
		gameEndLastPanel.SetActive(true);
  	}
  	
  	public void HelpClose()
  	{
  		helpPanel.SetActive(false);
  		Time.timeScale = 1;
  	}
  	
  	/// <summary>
  	/// Only a fully watched ad grants the continue: the score is stored in savedScore and the scene
  	/// reloads with wasContinued set. Skipped or failed results are only logged.
  	/// </summary>
  	private void AdResultCallback(ShowResult result){
	 
	    if(result == ShowResult.Finished) {
			wasContinued = true;
			savedScore = score;
			loadingPanel.SetActive(true);
			Application.LoadLevel(Application.loadedLevel);
    	}
    	else{
        	Debug.Log ("No award given. Result was :: "+result);
    	}
	}
}
