// Runs the start (example/) as a player would: a fresh process in a folder of its own, commands on
// its standard input, and what it prints.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

static class Example
{
	/// <summary>
	/// A new working folder, its saved prefs as the test writes them.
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

	/// <summary>
	/// Each show with what was printed after it until the next; [0] is what came before the first.
	/// </summary>
	public static string[] Shows(string output) => Regex.Split(output, "(?m)^(?=level )");

	public static int Count(string text, string part) => Regex.Matches(text, Regex.Escape(part)).Count;

	/// <summary>
	/// The numbers printed after each "NAME at (" in a show.
	/// </summary>
	public static float[][] Positions(string show, string name) => Regex.Matches(show, Regex.Escape(name) + @" at \(([^)]*)\)")
		.Select(m => m.Groups[1].Value.Split(", ").Select(float.Parse).ToArray()).ToArray();
}
