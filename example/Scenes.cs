// The scenes that Unity's editor would hold, built in code for the engine stand-in. Objects made for a
// script's field are named after the field.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	/// <summary>Texts whose words the editor holds; the scripts write the others.</summary>
	static readonly Dictionary<string, string> words = new Dictionary<string, string>
	{
		{ "textLoading", "Loading..." }, { "textPause", "PAUSE" }, { "textGameOver", "GAME OVER" },
		{ "textZombieMsg", "Zombie smashed!" }, { "textPlaytimeMsg", "Playtime bonus" }, { "textLifeUpMsg", "Take a helmet?" },
		{ "textGameVersion", "v1.0" }, { "textSpecialThanks", "Special thanks" },
	};

	/// <summary>Where the scripts do not place a button, it is placed here in the screen plane.</summary>
	static readonly Dictionary<string, Vector3> places = new Dictionary<string, Vector3>
	{
		{ "buttonStartRenderer", new Vector3(0, -0.05f, 0) }, { "buttonRunRenderer", new Vector3(0, 0.08f, 0) },
		{ "buttonShopRenderer", new Vector3(0, 0, 0) }, { "buttonFreeCoinsRenderer", new Vector3(0, -0.08f, 0) },
		{ "buttonGPlusCloseCollider", new Vector3(0.1f, 0.1f, 0) }, { "buttonGPlusSignInCollider", new Vector3(0, -0.05f, 0) },
	};

	/// <summary>Objects that sit on another one and show with it.</summary>
	static readonly Dictionary<string, string> parents = new Dictionary<string, string>
	{
		{ "textItem01Cost", "buttonItemPurchase01Renderer" }, { "textItem02Cost", "buttonItemPurchase02Renderer" },
		{ "textItem03Cost", "buttonItemPurchase03Renderer" }, { "textItem04Cost", "buttonItemPurchase04Renderer" },
		{ "textShopChainsawCost", "buttonItemPurchase05Renderer" }, { "textShopChainsawCount", "buttonItemPurchase05Renderer" },
		{ "textShopShotgunCost", "buttonItemPurchase06Renderer" }, { "textShopShotgunCount", "buttonItemPurchase06Renderer" },
		{ "textShopLifeUpCost", "buttonItemPurchase07Renderer" }, { "textShopLifeUpCount", "buttonItemPurchase07Renderer" },
	};

	static readonly string[] fadingTexts = { "textZombieMsg", "textZombieCount", "textShootLeft", "textPlaytimeMsg", "textPlaytimeScore" };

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

	/// <summary>Scene 1: the game. The menus and the HUD hang in a plane half a unit in front of the camera.</summary>
	public static void Game()
	{
		GameObject camera = Object("Camera", null);
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		camera.transform.position = new Vector3(0, 4, 0);
		camera.transform.localEulerAngles = new Vector3(20, 180, 0);
		Transform ui = Object("screen", camera.transform).transform;
		ui.localPosition = new Vector3(0, 0, 0.5f);

		AudioManager audio = Object("audioManager", null).AddComponent<AudioManager>();
		audio.ASMusic = Object("ASMusic", audio.transform).AddComponent<AudioSource>();
		audio.ASSounds = Object("ASSounds", audio.transform).AddComponent<AudioSource>();

		LoopHandler loop = Object("loopHandler", null).AddComponent<LoopHandler>();
		loop.howToManagerScript = HowTo(ui);
		loop.stageScript = Stage(ui);
		GameObject frame = Object("gPlusFrame", ui);
		frame.AddComponent<MeshRenderer>();
		frame.SetActive(false);
		Fill(loop, frame.transform, new List<string> { "buttonGPlusCloseCollider", "buttonGPlusSignInCollider" });
		Fill(loop, ui, null);
		foreach (KeyValuePair<string, string> pair in parents)
		{
			Field(loop, pair.Key).transform.parent = Field(loop, pair.Value).transform;
			Field(loop, pair.Key).gameObject.SetActive(true);
		}
		loop.eCBGLogoRenderer.gameObject.AddComponent<LogoEffectHandler>();
		ScoreHandler score = loop.stageScript.scoreHandler;
		score.textCoins = loop.textCoinsCount;
		score.eCoinRenderer = loop.eCoinInGameRenderer;
		score.textCombo = (TextMesh)Make("textCombo", typeof(TextMesh), ui);
	}

	static Component Field(Component script, string name) { return (Component)script.GetType().GetField(name).GetValue(script); }

	/// <summary>How-to panels: the swipe hints on the first, one item on each of the others.</summary>
	static HowToPlayManager HowTo(Transform ui)
	{
		HowToPlayManager howTo = Object("howToManager", ui).AddComponent<HowToPlayManager>();
		howTo.howToTransformList = new Transform[LoopHandler.HOW_TO_COUNT];
		howTo.bgRendererList = new MeshRenderer[LoopHandler.HOW_TO_COUNT];
		for (int i = 0; i < LoopHandler.HOW_TO_COUNT; i++)
		{
			GameObject panel = Object("howTo" + i, howTo.transform);
			howTo.howToTransformList[i] = panel.transform;
			howTo.bgRendererList[i] = panel.AddComponent<MeshRenderer>();
			panel.SetActive(false);
		}
		for (int i = 1; i <= 13; i++)
		{
			string name = "element" + i.ToString("00") + "Renderer";
			MeshRenderer element = Object(name, howTo.howToTransformList[i <= 8 ? i : 0]).AddComponent<MeshRenderer>();
			if (i >= 9 && i <= 12) element.gameObject.AddComponent<ArrowHandler>().slideDir = i % 2;
			if (i == 13) Fill(element.gameObject.AddComponent<FingerHandler>(), element.transform.parent, null);
			typeof(HowToPlayManager).GetField(name).SetValue(howTo, element);
		}
		return howTo;
	}

	/// <summary>The stage with its generator, level table and score.</summary>
	static StageHandler Stage(Transform ui)
	{
		StageHandler stage = Object("stageHandler", null).AddComponent<StageHandler>();
		stage.elementsGenerator = Object("elementsGenerator", null).AddComponent<ElementsGenerator>();
		stage.levelsConfigurator = Object("levelsConfigurator", null).AddComponent<LevelsConfigurator>();
		stage.scoreHandler = Object("scoreHandler", null).AddComponent<ScoreHandler>();
		stage.blockList = new BlockInfo[0];
		return stage;
	}

	/// <summary>
	/// Gives each unset field of the script (or only those named) a plain object of its type under parent;
	/// what is seen starts hidden, and a button also gets its collider and its script.
	/// </summary>
	static void Fill(Component script, Transform parent, List<string> only)
	{
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (only != null && !only.Contains(field.Name)) continue;
			Array list = field.GetValue(script) as Array;
			if (list != null)
			{
				for (int i = 0; i < list.Length; i++)
					if (list.GetValue(i) == null) list.SetValue(Make(field.Name + i, field.FieldType.GetElementType(), parent), i);
			}
			else if (field.GetValue(script) == null && typeof(Component).IsAssignableFrom(field.FieldType))
				field.SetValue(script, Make(field.Name, field.FieldType, parent));
		}
	}

	static Component Make(string name, Type type, Transform parent)
	{
		GameObject go = Object(name, parent);
		go.SetActive(!typeof(Renderer).IsAssignableFrom(type) && type != typeof(TextMesh));
		Vector3 place;
		if (places.TryGetValue(name, out place)) go.transform.localPosition = place;
		else if (name.StartsWith("buttonItemPurchase") || name.StartsWith("buttonCoinsPurchase"))
		{
			int number = name[name.Length - 9] - '1';
			go.transform.localPosition = new Vector3(-0.15f + 0.05f * number, name.StartsWith("buttonItem") ? 0.1f : 0.05f, 0);
		}
		if (type == typeof(TextMesh))
		{
			go.AddComponent<MeshRenderer>();
			string text;
			TextMesh mesh = go.AddComponent<TextMesh>();
			mesh.text = words.TryGetValue(name, out text) ? text : "";
			if (name == "textPause" || name == "textGameOver" || Array.IndexOf(fadingTexts, name) >= 0)
				go.AddComponent<SimpleTextHandler>().autoFadeOut = Array.IndexOf(fadingTexts, name) >= 0;
			return mesh;
		}
		bool button = name.StartsWith("button") && !name.EndsWith("OffRenderer");
		if (type == typeof(Collider) || button) go.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.02f, 0.02f);
		if (type == typeof(Collider)) return go.GetComponent(typeof(Collider));
		if (type == typeof(ParticleSystem)) go.AddComponent<MeshRenderer>();
		Component made = go.AddComponent(type);
		if (made is ScreenTransition) ((ScreenTransition)made).screenTransform = go.transform;
		if (button) go.AddComponent(name.Contains("InGame") ? typeof(BounceEffect) : typeof(ButtonStandardHandler));
		return made;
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
