using System;
using Xunit;

public class MenuTests
{
	[Fact]
	public void StartShowsSavedHighscoreAndAppliesSettings()
	{
		string folder = Example.Folder("highscore=12\nmusicSetting=0\nsoundSetting=0\n");
		string output = Example.RunIn(folder, "show\n");
		int quality = GC.GetGCMemoryInfo().TotalAvailableMemoryBytes / (1024 * 1024) <= 1400 ? 0 : 1;
		Assert.Contains("level 0, time scale 1, quality " + quality, output);
		Assert.Contains("HighscoreVal text \"12\"", output);
		Assert.Contains("MusicIcon texture MusicInactive", output);
		Assert.Contains("GameMusic audio Music volume 0 playing", output);
		Assert.Contains("SoundIcon texture SoundInactive", output);
		Assert.Contains("ButtonClick audio Click volume 0", output);
		Assert.Contains("playedGames=0", Example.Prefs(folder));
	}
}
