/*
 * Drives the main menu. Start loads saved settings through the static Initialize, finds or creates
 * a single persistent music object, and sets the toggle icons and volumes from the stored values.
 * The static settings, highscore and playedGames fields are shared with the game scene and
 * persisted through PlayerPrefs. Button handlers toggle panels, open store, contact and social
 * pages, show the leaderboard and achievement screens, and start play. Each frame, Update retries
 * ad initialization, handles the back key and frees unused assets every two minutes.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Advertisements;


public class Menu : MonoBehaviour 
{
	
	//Buttons
	public RawImage sounds, music;
	public Texture2D soundActive, soundInactive;
	public Texture2D musicActive, musicInactive;
	public Text highscoreVal;
	public GameObject moreAppsPanel, creditsPanel, loadingPanel, buttonToCopy;
	private Text[] buttonTitles;
	private RawImage[] buttonImages;
	private bool buttonsCreated;
	public GameObject appsByAeonPanel, appsByOthersPanel;
	
	//Sounds
    public AudioSource buttonClickSource;
    private GameObject musicObj;
    public AudioSource musicSource;
    public AudioClip musicClip;
	
	//Game Vars
	public static int soundSetting = 1, musicSetting = 1;
	/// <summary>
	/// Like the sound and music flags above (1 for on, 0 for off), these statics keep their
	/// defaults until Initialize finds stored values.
	/// </summary>
	public static int highscore = 0;
	public static int playedGames = 0;
	private float unloadAssetTimer = 0;
	private bool facebookAppOpened;
	
	// Use this for initialization
	void Start () 
	{
		Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		Menu.Initialize ();
		CreateBackgroundMusic();
		
		if (musicSetting == 1)
		{
			music.texture = musicActive;
			musicSource.volume = 0.5f;
		}
		else
		{
			music.texture = musicInactive;
			musicSource.volume = 0f;
		}
		
		if(soundSetting == 1)
		{
			sounds.texture = soundActive;
			buttonClickSource.volume = 1f;
		}
		else
		{
			sounds.texture = soundInactive;
			buttonClickSource.volume = 0f;
		}
		
		highscoreVal.text = highscore.ToString();
	}
	
	
	// Update is called once per frame
	void Update () 
	{
		
		// This is the same per-frame ad initialization retry as in GameManager.
		if (!Advertisement.isReady() && !Advertisement.isInitialized)
		{
			Advertisement.Initialize ("YOUR_UNITY_ADS_GAME_ID", false);
		}
		
		// The back key closes the credits panel if it is open, and otherwise quits the app.
		if(Input.GetKeyDown(KeyCode.Escape))
			if (creditsPanel.activeInHierarchy)
			{
				creditsPanel.SetActive(false);
			}
			else
			{
         		Application.Quit();
			}
			
		unloadAssetTimer += Time.deltaTime;
		if (unloadAssetTimer >= 120)
		{
			Resources.UnloadUnusedAssets();
			unloadAssetTimer = 0;
		}
     }
     
     /// <summary>
     /// GameObject.Find picks up the music object that DontDestroyOnLoad kept from an earlier
     /// visit, so returning to the menu does not start a second track.
     /// </summary>
     private void CreateBackgroundMusic()
     {
     	musicObj = GameObject.Find("GameMusic");
     	if (musicObj == null)
     	{
			musicObj = new GameObject("GameMusic");
			musicObj.AddComponent<AudioSource>();
			musicSource = musicObj.GetComponent<AudioSource>();
			musicSource.clip = musicClip;
			musicSource.loop = true;
			musicSource.Play();
			DontDestroyOnLoad(musicObj);
		}
		else
		{
			musicSource = musicObj.GetComponent<AudioSource>();
		}
		musicSource.volume = musicSetting / 2;
     }
     
     /// <summary>
     /// Set if the app is paused at any time after OpenFacebookPage clears it; the coroutine reads
     /// it to tell whether the external app took focus.
     /// </summary>
     void OnApplicationPause(bool paused)
     {
		// the game is left when the Facebook app opens
		facebookAppOpened |= paused;
     }
     
     /// <summary>
     /// Tries the app deep link first and waits one second; if no pause was seen in that time, it
     /// opens the web page in the browser instead.
     /// </summary>
     private IEnumerator OpenFacebookPage()
     {
		// load the Facebook app if installed
		facebookAppOpened = false;
		Application.OpenURL("fb://profile/000000000000000"); //The id of facebook page
		// If the app opens, the game is paused within the second that this waits.
		yield return new WaitForSeconds(1f);
		// load the facebook page from the browser
		if(!facebookAppOpened)
		{
			Application.OpenURL("https://www.facebook.com/SampleStudioPage");
 		}
     }
     
     #region Button Methods

     public void ShowMoreApps()
     {
     	Application.OpenURL("https://play.google.com/store/apps/developer?id=Sample+Studio");
     }
     
     public void HideMoreApps()
     {
     	moreAppsPanel.SetActive(!moreAppsPanel.activeInHierarchy);
     }
     
     /// <summary>
     /// ShowCredits and HideCredits both toggle the panel rather than set its state, so either one
     /// flips it.
     /// </summary>
     public void ShowCredits()
     {
     	creditsPanel.SetActive(!creditsPanel.activeInHierarchy);
     }
     
	 public void HideCredits()
     {
     	creditsPanel.SetActive(!creditsPanel.activeInHierarchy);
     }
     
     public void RateApp()
     {
     	Application.OpenURL("market://details?id=YOUR_APP_ID");
     }
     
     /// <summary>
     /// When the device is held upright or upside down, the matching orientation is pinned and all
     /// autorotation is switched off before the leaderboard opens; other orientations leave the
     /// screen settings as they are.
     /// </summary>
     public void ShowLeaderboard()
     {
     	//because of screen rotation bug in Android Game Services
     	if (Input.deviceOrientation == DeviceOrientation.Portrait)    
     	{
     		Screen.orientation = ScreenOrientation.Portrait;
     		Screen.autorotateToLandscapeLeft = false;
     		Screen.autorotateToLandscapeRight = false;
     		Screen.autorotateToPortrait = false;
     		Screen.autorotateToPortraitUpsideDown = false;
     	}
     	if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)    
     	{
     		Screen.orientation = ScreenOrientation.PortraitUpsideDown;
     		Screen.autorotateToLandscapeLeft = false;
     		Screen.autorotateToLandscapeRight = false;
     		Screen.autorotateToPortrait = false;
     		Screen.autorotateToPortraitUpsideDown = false;
     	}
     	
     	Social.ShowLeaderboardUI();
     }
     
     /// <summary>
     /// Applies the same orientation pinning as ShowLeaderboard before opening the achievements
     /// screen.
     /// </summary>
     public void ShowAchievements()
     {
     	//because of screen rotation bug in Android Game Services
     	if (Input.deviceOrientation == DeviceOrientation.Portrait)    
     	{
     		Screen.orientation = ScreenOrientation.Portrait;
     		Screen.autorotateToLandscapeLeft = false;
     		Screen.autorotateToLandscapeRight = false;
     		Screen.autorotateToPortrait = false;
     		Screen.autorotateToPortraitUpsideDown = false;
     	}
     	if (Input.deviceOrientation == DeviceOrientation.PortraitUpsideDown)    
     	{
     		Screen.orientation = ScreenOrientation.PortraitUpsideDown;
     		Screen.autorotateToLandscapeLeft = false;
     		Screen.autorotateToLandscapeRight = false;
     		Screen.autorotateToPortrait = false;
     		Screen.autorotateToPortraitUpsideDown = false;
     	}
     	
     	Social.ShowAchievementsUI();
     }
     
     public void ContactUs()
     {
     	Application.OpenURL("mailto:contact@samplestudio.example");
     }
     
     public void FollowUs()
     {
     	StartCoroutine(OpenFacebookPage());
     }
     
     public void TeknoAxeSite()
     {
     	Application.OpenURL("http://music-credits.example");
     }
     
     /// <summary>
     /// Flips the flag, updates the icon and volume, and saves the value at once so it survives
     /// restarts; GameManager reads musicSetting when a round starts.
     /// </summary>
     public void ChangeMusicSetting()
     {
		if (musicSetting == 1)
		{
			musicSetting = 0;
			music.texture = musicInactive;
			musicSource.volume = 0f;
		}
		else
		{
			musicSetting = 1;
			music.texture = musicActive;
			musicSource.volume = 0.5f;
		}
		//set in playerprefs
		PlayerPrefs.SetInt("musicSetting", musicSetting);
     }
     
     /// <summary>
     /// Works the same way as ChangeMusicSetting, but for the click sound; GameManager and
     /// FallingObject read soundSetting to mute their effects.
     /// </summary>
     public void ChangeSoundSetting()
     {
		if (soundSetting == 1)
		{
			soundSetting = 0;
			sounds.texture = soundInactive;
			buttonClickSource.volume = 0f;
		}
		else
		{
			soundSetting = 1;
			sounds.texture = soundActive;
			buttonClickSource.volume = 1f;
		}
		//set in playerprefs
		PlayerPrefs.SetInt("soundSetting", soundSetting);     
     }
     
     /// <summary>
     /// Players with no finished game go to scene 2 and everyone else goes straight to scene 1;
     /// playedGames only grows when GameManager ends a round.
     /// </summary>
     public void Play()
     {
 		loadingPanel.SetActive(true);
 		
 		if (playedGames == 0)
 		{
 			Application.LoadLevel (2);
 		}
 		else
 		{
	 		Application.LoadLevel (1);
	     }
     }
     #endregion     
     
     /// <summary>
     /// Called from both Menu.Start and GameManager.Start. Devices reporting 1400 MB or less get
     /// quality level 0 and others get level 1. Stored keys overwrite the static defaults, and then
     /// all four values are written back, so every key exists afterward.
     /// </summary>
     public static void Initialize()
    {
    
		//Set the right quality level for lower end devices
		if (SystemInfo.systemMemorySize <= 1400)
		{
			QualitySettings.SetQualityLevel(0);
		}
		else
		{
			QualitySettings.SetQualityLevel(1);
		}

    	//Get all saved data
	    if (PlayerPrefs.HasKey("highscore"))
	    {
	        highscore = PlayerPrefs.GetInt("highscore");
	    }
	    
	    if (PlayerPrefs.HasKey("playedGames"))
	    {
	        playedGames = PlayerPrefs.GetInt("playedGames");
	    }
     
	    if (PlayerPrefs.HasKey("soundSetting"))
	    {
	        soundSetting = PlayerPrefs.GetInt("soundSetting");
	    }
	    
	    if (PlayerPrefs.HasKey("musicSetting"))
	    {
	        musicSetting = PlayerPrefs.GetInt("musicSetting");
	    }

		//set the playerprefs again
		PlayerPrefs.SetInt("soundSetting", soundSetting);
		PlayerPrefs.SetInt("musicSetting", musicSetting);
		PlayerPrefs.SetInt("highscore", highscore);
		PlayerPrefs.SetInt("playedGames", playedGames);
    }
}
