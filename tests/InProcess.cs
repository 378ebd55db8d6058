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

	/// <summary>The main camera at position, looking down the street as the game's camera does.</summary>
	public static Transform Camera(Vector3 position)
	{
		GameObject eye = new GameObject("Camera");
		eye.tag = "MainCamera";
		eye.AddComponent<UnityEngine.Camera>();
		eye.transform.position = position;
		eye.transform.localEulerAngles = new Vector3(20, 180, 0);
		return eye.transform;
	}

	/// <summary>A scene with the main camera and the runner's prefab, the game running with the sound off.</summary>
	public static Transform RunnerPrefab()
	{
		Transform prefab = null;
		Load(() =>
		{
			Camera(new Vector3(0, 4, 5));
			prefab = Scenes.Player();
		});
		LoopHandler.gameInPause = false;
		LoopHandler.enableSound = 0;
		return prefab;
	}

	public static TextMesh Text(string name)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshRenderer>();
		return go.AddComponent<TextMesh>();
	}
}
