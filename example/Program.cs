// The start: plays Unity's part for the game. It builds the two scenes, runs the frame loop at 30 frames
// a second and reads the player's commands from standard input (README.md lists them).
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public static class Program
{
	const float FrameTime = 1f / 30f;
	static readonly string[] screens = { "SPLASH", "MAIN", "CREDITS", "STAGE", "SHOP_ITEMS", "SHOP_COINS", "PLAY", "PAUSE", "GAMEOVER" };
	static int shownScreen = -1;

	static void Main(string[] args)
	{
		Start(args.Length > 0 ? args[0] : "playerprefs.txt");
		string line;
		while (!Engine.quit && (line = Console.ReadLine()) != null) Command(line);
		Application.Quit();
	}

	/// <summary>Starts the game on the given prefs file: scene 0, which loads scene 1.</summary>
	public static void Start(string prefs)
	{
		PlayerPrefs.path = prefs;
		Engine.scenes.Clear();
		Engine.scenes.Add(Scenes.Loader);
		Engine.scenes.Add(Scenes.Game);
		Engine.LoadScene(0);
	}

	/// <summary>Carries out one command line.</summary>
	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		string argument = words.Length > 1 ? words[1] : "";
		switch (words[0])
		{
			case "wait":
				Frames((int)Math.Round(float.Parse(argument, CultureInfo.InvariantCulture) / FrameTime));
				break;
			case "tap":
				Tap(argument);
				break;
			case "key":
				Input.keysDown.Add(argument);
				Frames(1);
				break;
			case "swipe":
				Swipe(argument);
				break;
			case "alert":
				if (!EtceteraAndroid.AnswerAlert(argument)) Console.WriteLine("alert: no open dialog has " + argument);
				Frames(1);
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

	/// <summary>Runs frames; the input set for the first one is cleared after it.</summary>
	static void Frames(int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
		{
			Engine.Frame(FrameTime);
			Input.keysDown.Clear();
			Input.touches = new Touch[0];
			if (LoopHandler.loopMainState != shownScreen && GameObject.Find("loopHandler") != null)
			{
				shownScreen = LoopHandler.loopMainState;
				Console.WriteLine("screen: " + screens[shownScreen]);
			}
		}
	}

	/// <summary>A touch down on the screen point of the named collider, and up on the next frame.</summary>
	static void Tap(string name)
	{
		GameObject target = GameObject.Find(name);
		if (target == null || target.collider == null)
		{
			Console.WriteLine("tap: " + name + " is not on screen");
			return;
		}
		Vector2 point = Camera.main.WorldToScreenPoint(target.transform.position);
		Finger(point, TouchPhase.Began);
		Finger(point, TouchPhase.Ended);
	}

	/// <summary>A finger stroke of 120 pixels from the middle of the screen: down, moved, up.</summary>
	static void Swipe(string direction)
	{
		Vector2 from = new Vector2(Screen.width / 2, Screen.height / 2), to = from;
		if (direction == "left") to.x -= 120;
		else if (direction == "right") to.x += 120;
		else if (direction == "up") to.y += 120;
		else if (direction == "down") to.y -= 120;
		else Console.WriteLine("swipe: left, right, up or down");
		Finger(from, TouchPhase.Began);
		Finger(to, TouchPhase.Moved);
		Finger(to, TouchPhase.Ended);
	}

	/// <summary>One frame with the finger at that screen point, in that phase.</summary>
	static void Finger(Vector2 position, TouchPhase phase)
	{
		Input.touches = new[] { new Touch { fingerId = 0, position = position, phase = phase } };
		Frames(1);
	}

	/// <summary>Prints the screen, the texts and buttons on it, and the player's wallet and items.</summary>
	static void Show()
	{
		Console.WriteLine("--- show at " + Time.time.ToString("0.0", CultureInfo.InvariantCulture) + " s");
		List<string> buttons = new List<string>();
		bool game = false;
		foreach (GameObject go in Engine.Objects)
		{
			if (!go.activeInHierarchy) continue;
			TextMesh text = go.GetComponent(typeof(TextMesh)) as TextMesh;
			if (text != null && text.text != "" && go.renderer.enabled && go.renderer.material.color.a > 0) Console.WriteLine(go.name + ": " + text.text);
			if (go.name.StartsWith("button")) buttons.Add(go.name);
			game |= go.name == "loopHandler";
		}
		if (!game) return;
		Console.WriteLine("screen: " + screens[LoopHandler.loopMainState]);
		Console.WriteLine("buttons: " + string.Join(" ", buttons));
		Console.WriteLine("coins " + LoopHandler.availableCoins + ", levels: coins " + LoopHandler.coinsLevel + " stars " + LoopHandler.starsFrequencyLevel
			+ " magnet " + LoopHandler.magnetDurationLevel + " skate " + LoopHandler.invincibilityDurationLevel + ", chainsaw " + LoopHandler.chainsawCount
			+ " shotgun " + LoopHandler.shotgunCount + " helmets " + LoopHandler.lifeCount + ", ads " + (LoopHandler.adsRemoved ? "removed" : "on")
			+ ", how-to " + LoopHandler.enableHowToPlay + " music " + LoopHandler.enableMusic + " sound " + LoopHandler.enableSound);
		if (LoopHandler.currentHowToPlayState != -1)
			Console.WriteLine("how-to panel: " + ((HowToPlayManager)GameObject.Find("howToManager").GetComponent(typeof(HowToPlayManager))).currentHowToID);
		if (StageHandler.stageState == StageHandler.NONE || PlayerHandler.objectTransform == null) return;
		Vector3 at = PlayerHandler.objectTransform.position;
		string[] states = { "BORN", "LIVE", "DEAD" };
		Transform camera = Camera.main.transform;
		Console.WriteLine(string.Format(CultureInfo.InvariantCulture, "runner at ({0:0.0}, {1:0.0}, {2:0.0}), {3}, distance {4}m, score {5}, coins {6}; camera at ({7:0.0}, {8:0.0}, {9:0.0}) facing {10:0}",
			at.x, at.y, at.z, states[PlayerHandler.state], StageHandler.distTraveled, ScoreHandler.currentScore, ScoreHandler.coinsCollectedCount,
			camera.position.x, camera.position.y, camera.position.z, camera.localEulerAngles.y));
	}
}
