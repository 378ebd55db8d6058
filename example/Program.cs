// The start: plays Unity's part for the game. It builds the two scenes, runs the frame loop at 30 frames
// a second and reads the player's commands from standard input (README.md lists them).
using System;
using System.Globalization;
using UnityEngine;

static class Program
{
	const float FrameTime = 1f / 30f;

	static void Main(string[] args)
	{
		PlayerPrefs.path = args.Length > 0 ? args[0] : "playerprefs.txt";
		Engine.scenes.Add(Scenes.Loader);
		Engine.scenes.Add(Scenes.Game);
		Engine.LoadScene(0);
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null)
		{
			string[] words = line.Trim().Split(' ', 2);
			switch (words[0])
			{
				case "wait":
					int frames = (int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) / FrameTime);
					for (int i = 0; i < frames && !Engine.quit; i++) Engine.Frame(FrameTime);
					break;
				case "show":
					Show();
					break;
				case "":
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
		Application.Quit();
	}

	/// <summary>Prints every text on screen.</summary>
	static void Show()
	{
		Console.WriteLine("--- show at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
		foreach (GameObject go in Engine.Objects)
		{
			TextMesh text = go.GetComponent(typeof(TextMesh)) as TextMesh;
			if (text != null && go.activeInHierarchy && go.renderer != null && go.renderer.enabled) Console.WriteLine(go.name + ": " + text.text);
		}
	}
}
