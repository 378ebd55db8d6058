using System.Diagnostics;
using System.IO;
using System.Reflection;

/// <summary>Runs the built example as its own process, with its own prefs file and a command script.</summary>
static class ExampleRun
{
	public static string Run(string commands, string prefs = null)
	{
		string dir = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
		ProcessStartInfo start = new ProcessStartInfo("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, WorkingDirectory = dir };
		start.ArgumentList.Add(Path.Combine(dir, "Example.dll"));
		start.ArgumentList.Add(prefs ?? NewPrefs());
		using Process p = Process.Start(start);
		p.StandardInput.Write(commands);
		p.StandardInput.Close();
		string output = p.StandardOutput.ReadToEnd();
		p.WaitForExit();
		return output;
	}

	/// <summary>From the start to the main menu, skipping the sign-in.</summary>
	public const string ToMain = "wait 9\nkey escape\nwait 3\n";
	public const string ToStage = ToMain + "tap buttonStartRenderer\nwait 2\n";
	public const string ToRun = ToStage + "tap buttonRunRenderer\n";

	/// <summary>A prefs file holding the given lines.</summary>
	public static string Prefs(params string[] lines)
	{
		string path = NewPrefs();
		File.WriteAllLines(path, lines);
		return path;
	}

	/// <summary>The output of each show, in order; item 0 is what came before the first.</summary>
	public static string[] Shows(string output) { return output.Split("--- show"); }

	/// <summary>A path for a prefs file that does not exist yet.</summary>
	public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prefs"); }
}
