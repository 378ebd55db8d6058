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

	/// <summary>A path for a prefs file that does not exist yet.</summary>
	public static string NewPrefs() { return Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".prefs"); }
}
