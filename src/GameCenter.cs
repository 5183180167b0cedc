/*
 * Static helpers for the platform's social service. On the first run, or while the user is already
 * signed in, Start activates the Google Play Games platform and authenticates the local user. The
 * report methods pass scores and achievements through Unity's Social API, and every achievement is
 * sent with progress 100, which marks it complete. On an iPhone with Game Center active,
 * achievements go through a native function instead, so the completion-banner flag can be passed
 * along.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine.SocialPlatforms;
using UnityEngine.SocialPlatforms.GameCenter;

public class GameCenter : MonoBehaviour
{
    /// <summary>
    /// This binds to a native function linked into the iOS player; ReportAchievement calls it only
    /// after checking for that platform.
    /// </summary>
    [DllImport("__Internal")]
    private static extern void _ReportAchievement(string achievementID, float progress, bool showsCompletionBanner);

	public static string boardHighscore = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// The field is static, so it keeps its value across scene loads. After the first Start it
	/// stays false, and a later Start re-runs activation only if the user is authenticated.
	/// </summary>
	public static bool firstTimeGameCenter = true;

    void Start()
    {
	 	if (firstTimeGameCenter || Social.localUser.authenticated)
        {
			GooglePlayGames.PlayGamesPlatform.DebugLogEnabled = true;
			GooglePlayGames.PlayGamesPlatform.Activate();
		 	Social.Active.localUser.Authenticate(ProcessAuthentication);
		 	firstTimeGameCenter = false;
        
		}
    }

    void Update()
    {
        
    }

    /// <summary>
    /// This is the callback passed to Authenticate, and it only logs the outcome.
    /// </summary>
    void ProcessAuthentication(bool success)
    {
        if (success)
        {
            Debug.Log("Authenticated, checking achievements");
        }
        else
        {
            Debug.Log("Failed to authenticate with Game Center.");
        }
    }
    
	/// <summary>
	/// showsCompletionBanner is used only on the native iOS path; ReportProgress takes no such
	/// option.
	/// </summary>
	public static void ReportAchievement(string achievementID, float progress, bool showsCompletionBanner = true)
    {
	    if (Social.Active is GameCenterPlatform && Application.platform == RuntimePlatform.IPhonePlayer)
	    {
	        _ReportAchievement(achievementID, progress, showsCompletionBanner);
	    }
	    else
	    {
			Social.ReportProgress(achievementID, progress, null);
	    }
    }
    
    /// <summary>
    /// Reporting is asynchronous: the lambda logs the result when the service replies, and a
    /// failure is not retried.
    /// </summary>
    public static void ReportScore (long score, string leaderboardID) {
		Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);
		Social.ReportScore (score, leaderboardID, success => {
			Debug.Log(success ? "Reported score to leaderboard successfully" : "Failed to report score");
		});
	}
	
	public static void ReportHighscore()
	{
		ReportScore(Menu.highscore, boardHighscore);
	}
	
	public static void Report15GamesAchievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_15_GAMES", 100, true);
	}
	
	public static void Report50GamesAchievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_50_GAMES", 100, true);
	}
	
	public static void Report150GamesAchievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_150_GAMES", 100, true);
	}
	public static void Report500GamesAchievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_500_GAMES", 100, true);
	}
	public static void ReportScore10Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_10", 100, true);
	}
	public static void ReportScore25Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_25", 100, true);
	}	
	public static void ReportScore50Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_50", 100, true);
	}
	public static void ReportScore75Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_75", 100, true);
	}	
	public static void ReportScore100Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_100", 100, true);
	}
	public static void ReportScore150Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_150", 100, true);
	}
	public static void ReportScore200Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_200", 100, true);
	}
	public static void ReportScore101Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_101", 100, true);
	}
	public static void ReportScore42Achievement()
	{
		ReportAchievement("YOUR_ACHIEVEMENT_ID_SCORE_42", 100, true);
	}
}
