using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Runs a scene of the engine stand-in inside the test, for rules that need no whole game.</summary>
static class InProcess
{
	/// <summary>Replaces whatever scene is loaded by the one build makes, with a fresh prefs file.</summary>
	public static string Load(Action build)
	{
		PlayerPrefs.path = ExampleRun.NewPrefs();
		Engine.scenes.Clear();
		Engine.scenes.Add(build);
		Engine.LoadScene(0);
		return PlayerPrefs.path;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count; i++) Engine.Frame(1f / 30f);
	}

	public static TextMesh Text(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}
}
