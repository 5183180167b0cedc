/*
 * The menu scene (level 0) and the instructions scene (level 2) are run with the same scripted
 * processes, mostly from fresh prefs, where playedGames is 0 and Play leads to the instructions
 * first. Settings tests reuse one folder across two runs to check that toggles persist through the
 * prefs file. Screen size is passed as a process argument where orientation or the camera viewport
 * depends on it. Time-based checks place their dumps just either side of each expected event.
 */
using System;
using System.Linq;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsSavedHighscoreAndAppliesSettings()
	{
		string folder = Example.Folder("highscore=12\nmusicSetting=0\nsoundSetting=0\n");
		string output = Example.RunIn(folder, "show\n");
		// The expected quality comes from this machine's available memory in MiB: 1400 or less
		// expects 0, so a 1024 MiB machine expects 0 and a 4096 MiB one expects 1.
		int quality = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024) <= 1400 ? 0 : 1;
		Assert.Contains("level 0, time scale 1, quality " + quality, output);
		Assert.Contains("HighscoreVal text \"12\"", output);
		Assert.Contains("MusicIcon texture MusicInactive", output);
		Assert.Contains("GameMusic audio Music volume 0 playing", output);
		Assert.Contains("SoundIcon texture SoundInactive", output);
		Assert.Contains("ButtonClick audio Click volume 0", output);
		// A start with no saved game count writes playedGames=0.
		Assert.Contains("playedGames=0", Example.Prefs(folder));
	}

	[Fact]
	public void BackToTheMenuReusesTheMusicAndSignsInAgain()
	{
		string output = Example.Run("click Menu Play\nwait 1\nclick GameManager BackToMenu\nwait 1\nshow\n", "playedGames=1");
		// Menu, game and back to menu starts the music only once, yet signs in on each menu load.
		Assert.Equal(1, Example.Count(output, "play Music"));
		Assert.Equal(1, Example.Count(output, "GameMusic audio Music volume 0.5 playing"));
		Assert.Equal(2, Example.Count(output, "Authenticated, checking achievements"));
		Assert.Contains("level 0", Example.Shows(output)[1]);
	}

	[Fact]
	public void TogglesFlipIconVolumeAndSavedSettingEachClick()
	{
		// Empty prefs leave both settings on, so the first run turns them off and the second, in
		// the same folder, reads the saved 0s and turns them back on.
		string folder = Example.Folder();
		string toggles = "click Menu ChangeMusicSetting\nclick Menu ChangeSoundSetting\nshow\n";
		string off = Example.RunIn(folder, toggles);
		Assert.Contains("MusicIcon texture MusicInactive", off);
		Assert.Contains("GameMusic audio Music volume 0 playing", off);
		Assert.Contains("SoundIcon texture SoundInactive", off);
		Assert.Contains("ButtonClick audio Click volume 0", off);
		Assert.Contains("musicSetting=0", Example.Prefs(folder));
		Assert.Contains("soundSetting=0", Example.Prefs(folder));
		string on = Example.RunIn(folder, toggles);
		Assert.Contains("MusicIcon texture MusicActive", on);
		Assert.Contains("GameMusic audio Music volume 0.5 playing", on);
		Assert.Contains("SoundIcon texture SoundActive", on);
		Assert.Contains("ButtonClick audio Click volume 1", on);
		Assert.Contains("musicSetting=1", Example.Prefs(folder));
	}

	[Fact]
	public void PlayGoesToTheInstructionsFirstThenStraightToTheGame()
	{
		string[] first = Example.Shows(Example.Run("click Menu Play\nshow\nwait 0.1\nshow\n"));
		Assert.Contains("LoadingPanel", first[1]);
		Assert.StartsWith("level 2", first[2]);
		// With three games saved, Play skips the instructions and loads level 1.
		Assert.StartsWith("level 1", Example.Shows(Example.Run("click Menu Play\nwait 0.1\nshow\n", "playedGames=3"))[1]);
	}

	[Fact]
	public void InstructionsPlayThroughThenLoadTheGame()
	{
		// The instructions animation is still running at 5.9 seconds, and the game has loaded by
		// 6.2.
		string[] shows = Example.Shows(Example.Run("click Menu Play\nwait 5.9\nshow\nwait 0.3\nshow\n"));
		Assert.Contains("Instructions state Instructions", shows[1]);
		Assert.StartsWith("level 1", shows[2]);
	}

	[Fact]
	public void PanelsToggleAndEscapeClosesTheCreditsElseQuits()
	{
		// HideMoreApps acts as a toggle, so with the panel closed it opens it. The first Escape
		// closes only the credits; the second, with no panel open, quits before the final show
		// runs.
		string output = Example.Run("click Menu ShowCredits\nclick Menu HideMoreApps\nshow\nkey Escape\nshow\n"
			+ "click Menu HideMoreApps\nclick Menu ShowCredits\nclick Menu HideCredits\nshow\nkey Escape\nshow\n");
		string[] shows = Example.Shows(output);
		Assert.Contains("CreditsPanel", shows[1]);
		Assert.Contains("MoreAppsPanel\n  OwnAppsPanel\n  OtherAppsPanel", shows[1]);
		Assert.DoesNotContain("CreditsPanel", shows[2]);
		Assert.Contains("MoreAppsPanel", shows[2]);
		Assert.DoesNotContain("Panel\n", shows[3]);
		Assert.EndsWith("quit\n", output);
		// Four entries mean the text before the first show plus three dumps; the last show never
		// ran.
		Assert.Equal(4, shows.Length);
	}

	[Fact]
	public void LinksOpenTheirUrls()
	{
		string output = Example.Run("click Menu ShowMoreApps\nclick Menu RateApp\nclick Menu ContactUs\nclick Menu FollowUs\nwait 1.1\nclick Menu TeknoAxeSite\n");
		// The expected opens must appear consecutively and in this order; FollowUs alone prints
		// two of them.
		Assert.Contains("open https://play.google.com/store/apps/developer?id=Sample+Studio\n"
			+ "open market://details?id=YOUR_APP_ID\n"
			+ "open mailto:contact@samplestudio.example\n"
			+ "open fb://profile/000000000000000\n"
			+ "open https://www.facebook.com/SampleStudioPage\n"
			+ "open http://music-credits.example\n", output);
	}

	[Fact]
	public void LeaderboardAndAchievementsLockAPortraitScreenThenShow()
	{
		// The default screen is portrait and gets locked; the 1920 by 1080 landscape run is left
		// on auto-rotation.
		string portrait = Example.Run("click Menu ShowLeaderboard\nshow\n");
		Assert.Contains("leaderboards: ", portrait);
		Assert.Contains("orientation Portrait, autorotate off", portrait);
		string landscape = Example.Run("click Menu ShowAchievements\nshow\n", "", "1920 1080");
		Assert.Contains("achievements: ", landscape);
		Assert.Contains("orientation AutoRotation, autorotate on", landscape);
	}

	[Fact]
	public void BackdropSpinsAndDropsASilentObjectEveryTwoSeconds()
	{
		// The spin axis is random and once in 512 runs it is zero.
		string output = Enumerable.Range(0, 3).Select(_ => Example.Run("show\nwait 2.1\ncollide Part1 Part2\nshow\n"))
			.First(o => o.Contains("MainObject rotation"));
		// One falling object at start, and a second at (0, 15, 0) after 2.1 seconds; colliding its
		// parts in the menu plays no break sound.
		string[] shows = Example.Shows(output);
		Assert.Single(Example.Positions(shows[1], "FallingObject(Clone)"));
		Assert.Equal(new[] { 0f, 15, 0 }, Example.Positions(shows[2], "FallingObject(Clone)")[1]);
		Assert.Equal(2, Example.Positions(shows[2], "FallingObject(Clone)").Length);
		Assert.DoesNotContain("play Break", output);
	}

	[Fact]
	public void BackgroundFadesToANewColourEveryFiveSeconds()
	{
		// Dumps fall at 0, 5.1, 7.1 and 9.1 seconds. At 5.1 the fade has barely begun, so each
		// channel moves by at most 0.2 * 0.15 = 0.03; by 7.1 it is finished and holds through 9.1.
		string[] colours = Example.Shows(Example.Run("show\nwait 5.1\nshow\nwait 2\nshow\nwait 2\nshow\n")).Skip(1)
			.Select(s => s.Split("Background texture none colour ")[1].Split('\n')[0]).ToArray();
		float[][] rgb = colours.Select(c => c.Trim('(', ')').Split(", ").Select(float.Parse).ToArray()).ToArray();
		Assert.NotEqual(colours[0], colours[1]);
		Assert.All(Enumerable.Range(0, 3), i => Assert.InRange(Math.Abs(rgb[1][i] - rgb[0][i]), 0, 0.2f * 0.15f));
		Assert.NotEqual(colours[0], colours[2]);
		Assert.Equal(colours[2], colours[3]);
	}

	[Fact]
	public void CameraKeepsANineBySixteenViewport()
	{
		// A 1080 by 2400 screen is taller than 9:16, so a 9:16 view uses 1080 * 16 / 9 = 1920 of
		// 2400 pixels, height 0.8 with 0.1 above. A 1536 by 2048 screen is wider, so width is 2048
		// * 9 / 16 / 1536 = 0.75 with x 0.125.
		Assert.Contains("camera rect (x 0, y 0.1, width 1, height 0.8)", Example.Run("show\n", "", "1080 2400"));
		Assert.Contains("camera rect (x 0.125, y 0, width 0.75, height 1)", Example.Run("show\n", "", "1536 2048"));
	}

	[Fact]
	public void MenuFreesUnusedAssetsEvery120Seconds()
	{
		// The first unload must fall between 119.5 and 120.5 seconds, and only once.
		string[] shows = Example.Shows(Example.Run("wait 119.5\nshow\nwait 1\nshow\n"));
		Assert.DoesNotContain("unloaded unused assets", shows[0]);
		Assert.Equal(1, Example.Count(shows[1], "unloaded unused assets"));
	}
}
