// The scenes that Unity's editor would hold, built in code for the engine stand-in.
using UnityEngine;

static class Scenes
{
	/// <summary>Scene 0: the loading text with GameLoader on it, the timer text and the camera.</summary>
	public static void Loader()
	{
		Transform camera = Object("Camera", null).transform;
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera>();
		GameLoader loader = Text("loadingTextMesh", null, "Loading...").gameObject.AddComponent<GameLoader>();
		loader.loadingTextMesh = loader.GetComponent(typeof(TextMesh)) as TextMesh;
		loader.timerTextMesh = Text("timerTextMesh", camera, "Please wait");
	}

	/// <summary>Scene 1: the game.</summary>
	public static void Game()
	{
	}

	static GameObject Object(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		return go;
	}

	static TextMesh Text(string name, Transform parent, string text)
	{
		GameObject go = Object(name, parent);
		go.AddComponent<MeshRenderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}
}
