/*
 * Each test drives the game scene as a player would: it writes saved prefs, pipes a script of
 * click, wait, collide, set and show commands into a fresh process, then checks the printed scene
 * dumps and, where needed, the prefs file left in that run's folder. Every script starts with the
 * game prefix and every run saves playedGames of at least 1, so the menu's Play goes straight to
 * level 1. Shows splits the output at each "level " line, so index 1 is the first show's dump plus
 * whatever was printed before the next show. No two runs share a folder, so tests are independent.
 */
using System;
using System.Linq;
using Xunit;

public class GameTests
{
	/// <summary>
	/// Reaches the game scene through the menu's Play, with a game already played.
	/// </summary>
	const string game = "click Menu Play\nwait 0.1\n";
	/// <summary>
	/// Waits one second so a spawned object exists, then drops its Part1 onto Bottom to end the
	/// round; the 0.1 second wait lets the end panel appear before the next command.
	/// </summary>
	const string end = "wait 1\ncollide Part1 Bottom\nwait 0.1\n";

	[Fact]
	public void RoundStartFollowsTheSettingsAndRunsTime()
	{
		// Both settings saved as 0, so every audio source should report volume 0 while the music
		// still plays.
		string output = Example.Run(game + "show\n", "playedGames=1\nsoundSetting=0\nmusicSetting=0\n");
		Assert.Contains("level 1, time scale 1", output);
		Assert.Contains("ButtonClick audio Click volume 0\nScoreSound audio Score volume 0\nGameEndSound audio GameEnd volume 0", output);
		Assert.Contains("GameMusic audio Music volume 0 playing", output);
	}

	[Fact]
	public void SpawnsEveryPointSevenSecondsUntilTheRoundEnds()
	{
		// Shows [1] is three seconds into play, [2] right after the round ends, and [3] three
		// seconds after that.
		string[] shows = Example.Shows(Example.Run(game + "wait 3\nshow\ncollide Part1 Bottom\nwait 0.1\nshow\nwait 3\nshow\n", "playedGames=1"));
		int spawned = Example.Positions(shows[1], "FallingObject(Clone)").Length;
		// At one spawn per 0.7 seconds, three seconds give about 3 / 0.7 ≈ 4.3 spawns; the upper
		// bound leaves room for timing and for spawns that add a second object.
		Assert.InRange(spawned, 4, 8);
		Assert.All(Example.Positions(shows[1], "FallingObject(Clone)"), p => Assert.Equal(new[] { 0, -6.5f, 0 }, p));
		Assert.All(Example.Positions(shows[1], "Body"), p => Assert.True(p[0] >= -3 && p[0] <= 3 && p[1] == 20));
		// The same clone count three seconds after the end means nothing spawns once the round is
		// over.
		Assert.Equal(spawned, Example.Positions(shows[3], "FallingObject(Clone)").Length);
	}

	[Fact]
	public void SomeSpawnsAddASecondObjectThreeUnitsTowardTheOtherSide()
	{
		// Eighty seconds of play, with a dump every ten, to make at least one paired spawn very
		// likely.
		string output = Example.Run(game + string.Concat(Enumerable.Repeat("wait 10\nshow\n", 8)), "playedGames=1");
		Assert.Contains(Example.Shows(output).Skip(1), show =>
		{
			float[] x = Example.Positions(show, "Body").Select(p => p[0]).ToArray();
			// Consecutive Body x values form a pair when the second is three units toward the
			// other side: a body at 2 expects a partner at -1, one at -1.5 expects 1.5; the 0.002
			// tolerance absorbs printed rounding.
			return Enumerable.Range(1, x.Length - 1).Any(i => Math.Abs(x[i] - (x[i - 1] > 0 ? x[i - 1] - 3 : x[i - 1] + 3)) < 0.002f);
		});
	}

	[Fact]
	public void FallingObjectBreaksOnceSpinsSinksAfterEightSecondsAndGoesAfterTwelve()
	{
		// The parts collide both ways, yet Break must play once; dumps follow right after, 8
		// seconds later and 12 seconds later.
		string output = Example.Run(game + "wait 1\ncollide Part1 Part2\ncollide Part2 Part1\nshow\nwait 8\nshow\nwait 4\nshow\n", "playedGames=1");
		Assert.Equal(1, Example.Count(output, "play Break at volume 1"));
		string[] shows = Example.Shows(output);
		Assert.DoesNotContain("spin (0, 0, 0)", shows[1]);
		Assert.InRange(Example.Positions(shows[2], "FallingObject(Clone)")[0][1], -8, -6.6f);
		Assert.Contains("gravity off\n    Part1 collider off\n    Part2 collider off", shows[2]);
		// Min takes the deepest clone, since spawns made after the break also appear in this dump.
		float lowest = Example.Positions(shows[3], "FallingObject(Clone)").Min(p => p[1]);
		Assert.InRange(lowest, -14.5f, -12.5f);
		// With sound off the break still plays, only at volume 0.
		Assert.Contains("play Break at volume 0", Example.Run(game + "wait 1\ncollide Part1 Part2\n", "playedGames=1\nsoundSetting=0\n"));
	}

	[Fact]
	public void AddScoreShowsTheScoreAndPlaysItsAnimation()
	{
		string output = Example.Run(game + "click GameManager AddScore 3\nclick GameManager AddScore 4\nshow\n", "playedGames=1");
		// 3 + 4 gives 7, so AddScore accumulates rather than replaces.
		Assert.Contains("Score text \"7\" state ScoreAdded", output);
	}

	[Fact]
	public void GameOverOnlyWhenAPartNotDestructedTouchesBottom()
	{
		// The saved highscore of 5 is below the round's 42, so the end panel should announce a new
		// highscore.
		string folder = Example.Folder("playedGames=1\nhighscore=5\n");
		// The first Bottom hit uses a destructed object and must not end the round; the second,
		// with the flag cleared, must. Text printed after a show, such as the menu's leaderboard
		// and achievement output, lands in that show's entry.
		string output = Example.RunIn(folder, game + "click GameManager AddScore 42\nwait 1\nset FallingObject(Clone) destructed true\n"
			+ "collide Part1 Bottom\nwait 0.1\nshow\nset FallingObject(Clone) destructed false\ncollide Part1 Bottom\nwait 0.1\nshow\nwait 10\nshow\n"
			+ "click GameManager BackToMenu\nwait 0.1\nclick Menu ShowLeaderboard\nclick Menu ShowAchievements\nshow\nclick Menu Play\nwait 0.1\nshow\n");
		string[] shows = Example.Shows(output);
		Assert.Contains("MainPanel", shows[1]);
		Assert.DoesNotContain("GameEndPanel", shows[1]);
		Assert.DoesNotContain("MainPanel", shows[2]);
		Assert.Contains("GameEndPanel\n  GameEndFirstPanel\n    Title text \"New Highscore!\"\n    GameEndScore text \"42\"", shows[2]);
		Assert.Equal(1, Example.Count(output, "Reporting score 42 on leaderboard YOUR_LEADERBOARD_ID"));
		// The background line, colour included, must be unchanged ten seconds after game over.
		string background = shows[2].Split('\n').First(l => l.StartsWith("Background"));
		Assert.Contains(background + "\n", shows[3]);
		Assert.Contains("leaderboards: YOUR_LEADERBOARD_ID 42", shows[3]);
		// The trailing newline proves no threshold above 42 is listed.
		Assert.Contains("achievements: YOUR_ACHIEVEMENT_ID_SCORE_10 100%, YOUR_ACHIEVEMENT_ID_SCORE_25 100%, YOUR_ACHIEVEMENT_ID_SCORE_42 100%\n", shows[3]);
		Assert.Contains("HighscoreVal text \"42\"", shows[4]);
		Assert.StartsWith("level 1", shows[5]);
		Assert.Contains("highscore=42", Example.Prefs(folder));
		Assert.Contains("playedGames=2", Example.Prefs(folder));
	}

	[Fact]
	public void AchievementsCountExactGamesAndScoreThresholdsAndALowerScoreKeepsTheHighscore()
	{
		// With 14 games saved this round is the 15th, and the saved highscore of 200 beats the
		// round's 101.
		string folder = Example.Folder("playedGames=14\nhighscore=200\n");
		string output = Example.RunIn(folder, game + "click GameManager AddScore 101\n" + end + "show\nclick GameManager ShowAchievements\n"
			+ "click GameManager BackToMenu\nwait 0.1\nclick Menu ShowAchievements\nclick Menu ShowLeaderboard\n");
		Assert.Contains("Title text \"Game Over\"", output);
		// The 15-games achievement fires on the exact count, while score thresholds up to 101
		// unlock alongside it.
		Assert.Contains("achievements: YOUR_ACHIEVEMENT_ID_15_GAMES 100%, YOUR_ACHIEVEMENT_ID_SCORE_10 100%, YOUR_ACHIEVEMENT_ID_SCORE_25 100%, "
			+ "YOUR_ACHIEVEMENT_ID_SCORE_50 100%, YOUR_ACHIEVEMENT_ID_SCORE_75 100%, YOUR_ACHIEVEMENT_ID_SCORE_100 100%, YOUR_ACHIEVEMENT_ID_SCORE_101 100%\n", output);
		Assert.Contains("leaderboards: YOUR_LEADERBOARD_ID 200", output);
		Assert.Contains("highscore=200", Example.Prefs(folder));
	}

	[Fact]
	public void PauseStopsTimeAndMusicAndResumeCountsThreeTwoOne()
	{
		// After Resume, dumps fall at 0.4, 0.9, 1.4 and 1.6 seconds, so each countdown number is
		// caught once before time restarts.
		string[] shows = Example.Shows(Example.Run(game + "click GameManager Pause\nwait 1\nshow\nclick GameManager Resume\nwait 0.4\nshow\n"
			+ "wait 0.5\nshow\nwait 0.5\nshow\nwait 0.2\nshow\n", "playedGames=1"));
		Assert.Contains("level 1, time scale 0", shows[1]);
		// Volume followed straight by the camera line means no "playing" mark: the music is
		// stopped while paused.
		Assert.Contains("GameMusic audio Music volume 0.5\nMain Camera", shows[1]);
		Assert.Contains("PausePanel", shows[1]);
		Assert.DoesNotContain("PausePanel", shows[2]);
		// Music restarts as soon as Resume is clicked, while the countdown still holds time at 0.
		Assert.Contains("GameMusic audio Music volume 0.5 playing", shows[2]);
		Assert.Contains("ResumeCounter text \"3\"", shows[2]);
		Assert.Contains("ResumeCounter text \"2\"", shows[3]);
		Assert.Contains("ResumeCounter text \"1\"", shows[4]);
		Assert.Contains("level 1, time scale 0", shows[4]);
		Assert.DoesNotContain("ResumeCounter", shows[5]);
		Assert.Contains("level 1, time scale 1", shows[5]);
	}

	[Fact]
	public void RestartReloadsANewRoundAndBackToMenuLoadsTheMenu()
	{
		// Restart is clicked while paused; the new round must still run at time scale 1 with the
		// score back to 0.
		string[] shows = Example.Shows(Example.Run(game + "click GameManager AddScore 5\nclick GameManager Pause\nclick GameManager Restart\nshow\nwait 0.1\nshow\n"
			+ "click GameManager BackToMenu\nshow\nwait 0.1\nshow\n", "playedGames=1"));
		Assert.Contains("LoadingPanel", shows[1]);
		Assert.Contains("level 1, time scale 1", shows[2]);
		Assert.Contains("Score text \"0\"", shows[2]);
		Assert.Contains("LoadingPanel", shows[3]);
		Assert.StartsWith("level 0", shows[4]);
	}

	[Fact]
	public void ContinueAfterAWatchedAdKeepsTheScoreOncePerRoundAndAgainAfterTheMenu()
	{
		// Shows [1] and [3] are the first and second endings of one round, [2] the continued
		// round, and [4] the ending after a fresh game from the menu.
		string[] shows = Example.Shows(Example.Run(game + "click GameManager AddScore 7\n" + end + "show\nclick GameManager Continue\nwait 0.1\nshow\n" + end + "show\n"
			+ "click GameManager BackToMenu\nwait 0.1\n" + game + end + "show\n", "playedGames=1"));
		Assert.Contains("ContinueButton\n    RestartButton at (-84.5, -90, 0)", shows[1]);
		Assert.Contains("ad rewardedVideoZone watched to its end", shows[1]);
		Assert.Contains("level 1", shows[2]);
		Assert.Contains("Score text \"7\"", shows[2]);
		// With the continue used, the Continue button is absent and Restart moves from x -84.5 to
		// the centre.
		Assert.Contains("GameEndScore text \"7\"\n    RestartButton at (0, -90, 0)", shows[3]);
		Assert.Contains("ContinueButton\n    RestartButton at (-84.5, -90, 0)", shows[4]);
	}

	[Fact]
	public void GameEndOkSwapsTheEndPanelsAndHelpCloseHidesHelpAndRunsTime()
	{
		// HelpClose is tried while paused; it must hide help and restore time scale 1 at once.
		string output = Example.Run(game + "click GameManager Pause\nclick GameManager HelpClose\nshow\n" + end + "click GameManager GameEndOK\nshow\n", "playedGames=1");
		string[] shows = Example.Shows(output);
		Assert.Contains("level 1, time scale 1", shows[1]);
		Assert.DoesNotContain("HelpPanel", shows[1]);
		Assert.Contains("GameEndPanel\n  GameEndLastPanel\n", shows[2]);
	}

	[Fact]
	public void SelfDestructorGoesOnceItsFlagIsSet()
	{
		string[] shows = Example.Shows(Example.Run(game + "show\nset SelfDestructor destroySelf true\nwait 0.1\nshow\n", "playedGames=1"));
		Assert.Contains("SelfDestructor", shows[1]);
		Assert.DoesNotContain("SelfDestructor", shows[2]);
	}

	[Fact]
	public void GameFreesUnusedAssetsEvery120SecondsOfScaledTime()
	{
		// Nothing unloads during 130 seconds paused, which shows the timer counts scaled time; 122
		// running seconds after Resume pass the 120 second mark.
		string[] shows = Example.Shows(Example.Run(game + "click GameManager Pause\nwait 130\nshow\nclick GameManager Resume\nwait 122\n", "playedGames=1"));
		Assert.DoesNotContain("unloaded unused assets", shows[0]);
		Assert.Contains("unloaded unused assets", shows[1]);
	}
}
