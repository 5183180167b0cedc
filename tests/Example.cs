// Runs the start (example/) as a player would: a fresh process in a folder of its own, commands on
// its standard input, and what it prints.
using System;
using System.Diagnostics;
using System.IO;

static class Example
{
	/// <summary>
	/// A new working folder, so the saved prefs start empty or as the test writes them.
	/// </summary>
	public static string Folder(string prefs = "")
	{
		string folder = Directory.CreateTempSubdirectory("game-test").FullName;
		File.WriteAllText(Path.Combine(folder, "PlayerPrefs.txt"), prefs);
		return folder;
	}

	public static string Prefs(string folder) => File.ReadAllText(Path.Combine(folder, "PlayerPrefs.txt"));

	public static string RunIn(string folder, string commands, string screen = "")
	{
		ProcessStartInfo start = new ProcessStartInfo("dotnet", "\"" + Path.Combine(AppContext.BaseDirectory, "Example.dll") + "\" " + screen)
		{
			WorkingDirectory = folder,
			RedirectStandardInput = true,
			RedirectStandardOutput = true
		};
		using Process process = Process.Start(start);
		process.StandardInput.Write(commands);
		process.StandardInput.Close();
		string output = process.StandardOutput.ReadToEnd();
		process.WaitForExit();
		return output;
	}

	public static string Run(string commands, string prefs = "", string screen = "") => RunIn(Folder(prefs), commands, screen);
}
