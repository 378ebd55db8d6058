// The scenes that Unity's editor would hold, built in code for the engine stand-in. Objects made for a
// script's field are named after the field.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds both scenes from code: objects are created by name and linked into scripts' public fields
/// through reflection. A script field renamed without updating the string here makes GetField
/// return null, and the following GetValue or SetValue throws.
/// </summary>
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

	/// <summary>
	/// Make gives each of these a SimpleTextHandler with autoFadeOut on; textPause and textGameOver
	/// get one with it off, and every other text gets none.
	/// </summary>
	static readonly string[] fadingTexts = { "textZombieMsg", "textZombieCount", "textShootLeft", "textPlaytimeMsg", "textPlaytimeScore" };

	/// <summary>Scene 0: the loading text with GameLoader on it, the timer text and the camera.</summary>
	public static void Loader()
	{
		Transform camera = Object("Camera", null).transform;
		camera.gameObject.tag = "MainCamera";
		camera.gameObject.AddComponent<Camera>();
		// GameLoader is added to the text's own object, so the next line reads that object's
		// TextMesh back to fill loadingTextMesh.
		GameLoader loader = Text("loadingTextMesh", null, "Loading...").gameObject.AddComponent<GameLoader>();
		loader.loadingTextMesh = loader.GetComponent(typeof(TextMesh)) as TextMesh;
		// The timer text is a child of the camera, so Object places it at the camera's position.
		loader.timerTextMesh = Text("timerTextMesh", camera, "Please wait");
	}

	/// <summary>Scene 1: the game. The menus and the HUD hang in a plane half a unit in front of the camera.</summary>
	public static void Game()
	{
		GameObject camera = Object("Camera", null);
		// Tagging it MainCamera lets Camera.main find it, which Program.Tap and Program.Show
		// depend on.
		camera.tag = "MainCamera";
		camera.AddComponent<Camera>();
		// StageHandler.Awake finds the object named Camera and stores this position and angle as
		// the menu view; every run and every ClearFinal resets the camera to it. A yaw of 180
		// faces the camera along -z, the direction the blocks are laid out.
		camera.transform.position = new Vector3(0, 4, 0);
		camera.transform.localEulerAngles = new Vector3(20, 180, 0);
		// The screen plane is a child of the camera, so menus and HUD follow the camera as it
		// moves.
		Transform ui = Object("screen", camera.transform).transform;
		ui.localPosition = new Vector3(0, 0, 0.5f);

		AudioManager audio = Object("audioManager", null).AddComponent<AudioManager>();
		audio.ASMusic = Object("ASMusic", audio.transform).AddComponent<AudioSource>();
		audio.ASSounds = Object("ASSounds", audio.transform).AddComponent<AudioSource>();

		// Program treats an object named loopHandler as the sign that the game scene is up, both
		// for printing screen changes and in Show.
		LoopHandler loop = Object("loopHandler", null).AddComponent<LoopHandler>();
		// These fields are set before the Fill calls below, and Fill only fills null fields, so
		// the how-to manager and the stage built here are kept.
		loop.howToManagerScript = HowTo(ui);
		loop.stageScript = Stage();
		GameObject frame = Object("gPlusFrame", ui);
		frame.AddComponent<MeshRenderer>();
		frame.SetActive(false);
		// This Fill runs first, with an explicit list, so the two sign-in buttons are parented to
		// the hidden frame and show only with it. The general Fill on the next line then skips
		// them because they are already set.
		Fill(loop, frame.transform, new List<string> { "buttonGPlusCloseCollider", "buttonGPlusSignInCollider" });
		Fill(loop, ui, null);
		// Make leaves every text inactive. Each cost or count text is moved under its purchase
		// button and activated, so its visibility follows the button. For example, textItem01Cost
		// goes under buttonItemPurchase01Renderer.
		foreach (KeyValuePair<string, string> pair in parents)
		{
			Field(loop, pair.Key).transform.parent = Field(loop, pair.Value).transform;
			Field(loop, pair.Key).gameObject.SetActive(true);
		}
		loop.eCBGLogoRenderer.gameObject.AddComponent<LogoEffectHandler>();
		// ScoreHandler reuses LoopHandler's coin text and coin icon instead of making its own.
		// textCombo is not a LoopHandler field, so it is made here under the screen plane; it
		// starts inactive with empty text.
		ScoreHandler score = loop.stageScript.scoreHandler;
		score.textCoins = loop.textCoinsCount;
		score.eCoinRenderer = loop.eCoinInGameRenderer;
		score.textCombo = (TextMesh)Make("textCombo", typeof(TextMesh), ui);
	}

	/// <summary>
	/// Reads a public instance field by name and casts it to Component; both the key and the value
	/// of parents must name such fields.
	/// </summary>
	static Component Field(Component script, string name) { return (Component)script.GetType().GetField(name).GetValue(script); }

	/// <summary>How-to panels: the swipe hints on the first, one item on each of the others.</summary>
	static HowToPlayManager HowTo(Transform ui)
	{
		HowToPlayManager howTo = Object("howToManager", ui).AddComponent<HowToPlayManager>();
		// Both lists are sized to HOW_TO_COUNT. Each panel gets a background renderer and starts
		// inactive.
		howTo.howToTransformList = new Transform[LoopHandler.HOW_TO_COUNT];
		howTo.bgRendererList = new MeshRenderer[LoopHandler.HOW_TO_COUNT];
		for (int i = 0; i < LoopHandler.HOW_TO_COUNT; i++)
		{
			GameObject panel = Object("howTo" + i, howTo.transform);
			howTo.howToTransformList[i] = panel.transform;
			howTo.bgRendererList[i] = panel.AddComponent<MeshRenderer>();
			panel.SetActive(false);
		}
		// Elements 1 to 8 go one to a panel, panels 1 to 8, so HOW_TO_COUNT must be at least 9.
		// Elements 9 to 13 share panel 0, the swipe hints.
		for (int i = 1; i <= 13; i++)
		{
			// For example, i = 9 gives element09Renderer, which must match the HowToPlayManager
			// field it is stored in.
			string name = "element" + i.ToString("00") + "Renderer";
			MeshRenderer element = Object(name, howTo.howToTransformList[i <= 8 ? i : 0]).AddComponent<MeshRenderer>();
			// slideDir alternates: elements 9 and 11 get 1, elements 10 and 12 get 0.
			if (i >= 9 && i <= 12) element.gameObject.AddComponent<ArrowHandler>().slideDir = i % 2;
			// Element 13's parent is panel 0, so the FingerHandler's unset fields are filled with
			// objects on that panel.
			if (i == 13) Fill(element.gameObject.AddComponent<FingerHandler>(), element.transform.parent, null);
			Set(howTo, name, element);
		}
		return howTo;
	}

	/// <summary>The stage: the runner, the generator with its prefabs, the level table, the score and the street.</summary>
	static StageHandler Stage()
	{
		StageHandler stage = Object("stageHandler", null).AddComponent<StageHandler>();
		// Player registers the runner as a prefab; StageHandler.CreatePlayer instantiates a copy
		// for each run.
		stage.playerPrefab = Player();
		ElementsGenerator generator = stage.elementsGenerator = Object("elementsGenerator", null).AddComponent<ElementsGenerator>();
		foreach (string name in new[] { "zombieMale01", "zombieMale02", "zombieMale03", "zombieFemale01", "zombieFemale02", "zombieFemale03" })
			Set(generator, name + "Prefab", Zombie(name));
		foreach (string name in new[] { "car01", "car02", "car03", "van01", "van02" })
			Set(generator, name + "Prefab", Element(name, ElementHandler.TYPE_CAR_1, StageHandler.ENEMY_02, new Vector3(2, 1.6f, 4.5f), 0.8f).transform);
		Set(generator, "barrel01Prefab", Element("barrel01", ElementHandler.TYPE_BARREL_STATIC, StageHandler.ENEMY_01, new Vector3(1, 1.6f, 1), 0).transform);
		// The rolling barrel is a child of a carrier, so the generator is given the carrier
		// (transform.parent), not the barrel.
		Set(generator, "barrel02Prefab", Element("barrel02", ElementHandler.TYPE_BARREL_DYNAMIC, StageHandler.ENEMY_01, new Vector3(1.1f, 1.1f, 1.1f), 0).transform.parent);
		ElementHandler exploding = Element("barrel03", ElementHandler.TYPE_BARREL_EXP, StageHandler.ENEMY_01, new Vector3(1, 1.6f, 1), 0);
		exploding.explosionFXPrefab = Prefab(Box("explosion", null, StageHandler.EXPLOSION, Vector3.zero, new Vector3(1, 1, 1))).transform;
		exploding.explosionFXPrefab.gameObject.AddComponent<MeshRenderer>();
		exploding.explosionFXPrefab.gameObject.AddComponent<ExplosionFXHandler>();
		Set(generator, "barrel03Prefab", exploding.transform);
		Set(generator, "barrier01Prefab", Element("barrier01", ElementHandler.TYPE_BARRIER, StageHandler.ENEMY_01, new Vector3(2.5f, 0.8f, 0.5f), 0.4f).transform);
		Set(generator, "barrier02Prefab", Element("barrier02", ElementHandler.TYPE_BARRIER, StageHandler.ENEMY_01, new Vector3(2.5f, 1.2f, 0.5f), 1.6f).transform);
		string[] bonuses = { "bonusCoin01", "bonusCoin02", "bonusCoin03", "bonusCoin04", "bonusCoin05", "bonusStar", "bonusMagnet" };
		for (int i = 0; i < bonuses.Length; i++)
		{
			// Each bonus prefab is a root named with Prefab. The trigger box with its BonusHandler
			// is a child named after the bonus, and the shadow sits under the root rather than
			// under the box.
			GameObject bonus = Prefab(Object(bonuses[i] + "Prefab", null));
			BonusHandler handler = Box(bonuses[i], bonus.transform, i < 5 ? StageHandler.BONUS_COIN : i == 5 ? StageHandler.BONUS_STAR : StageHandler.BONUS_MAGNET, Vector3.zero, new Vector3(2.2f, 1.5f, 1)).AddComponent<BonusHandler>();
			handler.bonusType = i < 5 ? BonusHandler.TYPE_COIN : i == 5 ? BonusHandler.TYPE_STAR : BonusHandler.TYPE_MAGNET;
			// The tag comes from StageHandler's COIN_0n field: i = 0 reads COIN_01, which is
			// "Coin01".
			if (i < 5) handler.gameObject.tag = (string)typeof(StageHandler).GetField("COIN_0" + (i + 1)).GetValue(null);
			handler.gameObject.AddComponent<MeshRenderer>();
			handler.shadowTransform = Object("shadow", bonus.transform).transform;
			Set(generator, bonuses[i] + "Prefab", bonus.transform);
		}
		stage.levelsConfigurator = Object("levelsConfigurator", null).AddComponent<LevelsConfigurator>();
		stage.scoreHandler = Object("scoreHandler", null).AddComponent<ScoreHandler>();
		// Ten blocks, 100 apart along -z: block i sits at z = -100·i, so block 9 is at -900.
		stage.blockList = new BlockInfo[10];
		for (int i = 0; i < stage.blockList.Length; i++)
		{
			BlockInfo block = stage.blockList[i] = Object("block" + i, null).AddComponent<BlockInfo>();
			block.transform.position = new Vector3(0, 0, -100 * i);
			block.gameObject.AddComponent<MeshRenderer>().gameObject.tag = StageHandler.ENV_BASIC;
			Object("lamp", block.transform).AddComponent<MeshRenderer>();
		}
		foreach (string trigger in Street.Split(' '))
		{
			// Splitting on both '@' and ':' turns GALLERY@156:22 into GALLERY, 156, 22. That gives
			// distance 156, depth 22 and block (int)(156 / 100) = 1. Without a depth, 2 is used. A
			// distance of 1000 or more would index past the ten blocks.
			string[] parts = trigger.Split('@', ':');
			float distance = float.Parse(parts[1], CultureInfo.InvariantCulture);
			float depth = parts.Length > 2 ? float.Parse(parts[2], CultureInfo.InvariantCulture) : 2;
			Transform parent = stage.blockList[(int)(distance / 100)].transform;
			if (parts[0] == "CROSS")
			{
				// A crossing gets its own root at the trigger's distance. It holds a 12-wide box
				// of the given depth and a 14-wide, 10-deep box shifted 8 back along local z. Both
				// boxes are on the CROSS layer.
				parent = Object("crossing", parent).transform;
				parent.position = new Vector3(0, 0, -distance);
				Box("CROSS", parent, StageHandler.CROSS, Vector3.zero, new Vector3(12, 4, depth));
				Box("CROSS", parent, StageHandler.CROSS, Vector3.zero, new Vector3(14, 4, 10)).transform.localPosition = new Vector3(0, 0, -8);
				continue;
			}
			// Any other trigger's name must be a static int field of StageHandler, and that
			// field's value becomes the box's layer.
			int layer = (int)typeof(StageHandler).GetField(parts[0]).GetValue(null);
			// The box is centred 4 below its origin and is 14 tall, so it spans heights -11 to 3.
			// Its world position is set after parenting, at -distance along z.
			Box(parts[0], parent, layer, new Vector3(0, -4, 0), new Vector3(12, 14, depth)).transform.position = new Vector3(0, 0, -distance);
		}
		return stage;
	}

	/// <summary>
	/// The street's triggers, LAYER@metres from the start[:depth]: a quiet stretch with a gallery (whose triggers are as
	/// deep as the runner's way in and out) and a crossing (two triggers under its root), then generation from each
	/// START_GEN to the next STOP_GEN, a level more at each. The boxes reach below ground for the gallery.
	/// </summary>
	const string Street = "STOP_GEN@5 NEAR_GALLERY@120 GALLERY@156:22 GALLERY@249.25:28.5 CROSS@300 START_GEN@340 STOP_GEN@385 START_GEN@400 "
		+ "STOP_GEN@445 START_GEN@460 STOP_GEN@505 START_GEN@520 STOP_GEN@565 START_GEN@580 STOP_GEN@625 START_GEN@640 STOP_GEN@685 START_GEN@700 "
		+ "STOP_GEN@745 START_GEN@760 STOP_GEN@805 START_GEN@820 STOP_GEN@865 START_GEN@880 STOP_GEN@925 START_GEN@940 END_OF_ENV@990";

	/// <summary>The runner, facing down the street, with every object PlayerHandler names.</summary>
	public static Transform Player()
	{
		GameObject player = Prefab(Box("player", null, StageHandler.PLAYER, Vector3.zero, new Vector3(0.8f, 1.5f, 0.4f)));
		// Turning the runner 180 degrees makes it face -z, down the street.
		player.transform.localEulerAngles = new Vector3(0, 180, 0);
		Animation animation = player.AddComponent<Animation>();
		foreach (string clip in new[] { "Run", "RunChainsaw", "RunShotgun", "Skating" }) animation[clip].wrapMode = WrapMode.Loop;
		PlayerHandler handler = player.AddComponent<PlayerHandler>();
		handler.playerBoxCollider = (BoxCollider)player.collider;
		// Box makes every collider a trigger. The runner's own box is switched back to a solid
		// collider and raised so it spans heights 0.15 to 1.65.
		handler.playerBoxCollider.isTrigger = false;
		handler.playerBoxCollider.center = new Vector3(0, 0.9f, 0);
		// GenPoint is 80 ahead in local z, which after the turn is 80 further down the street.
		// StageHandler.CreatePlayer finds it by this exact name and passes it to the generator.
		Object("GenPoint", player.transform).transform.localPosition = new Vector3(0, 0, 80);
		handler.ragdollPrefab = Ragdoll("playerRagdoll", RagdollHandler.TYPE_PLAYER);
		handler.magnetGO1 = Box("magnet", player.transform, StageHandler.MAGNET_FIELD, Vector3.zero, new Vector3(10, 4, 10));
		handler.magnetGO2 = Object("magnetGlow", handler.magnetGO1.transform);
		handler.magnetGO2.AddComponent<MeshRenderer>();
		handler.invincibilityGO = Box("invincibility", player.transform, StageHandler.INVINCIBILITY_FIELD, new Vector3(0, 1, 0), new Vector3(3, 3, 3));
		handler.invincibilityGO.AddComponent<MeshRenderer>();
		handler.shotgunGO = Object("shotgun", player.transform);
		// The shot box is centred 12 ahead and is 20 deep, so it covers from 2 to 22 in front of
		// the runner.
		handler.shotgunCollider = (BoxCollider)Box("shotgunShot", handler.shotgunGO.transform, StageHandler.WEAPON, new Vector3(0, 1, 12), new Vector3(3, 2, 20)).collider;
		handler.chainsawGO = Box("chainsaw", player.transform, StageHandler.WEAPON, new Vector3(0, 1, 1), new Vector3(1.5f, 2, 1.5f));
		handler.fxShotGO = Object("fxShot", player.transform);
		// The power-up and weapon objects start inactive.
		foreach (GameObject part in new[] { handler.magnetGO1, handler.invincibilityGO, handler.shotgunGO, handler.chainsawGO, handler.fxShotGO }) part.SetActive(false);
		// Runs after the explicit assignments, so it only creates objects for PlayerHandler fields
		// still unset.
		Fill(handler, player.transform, null);
		return player.transform;
	}

	/// <summary>A zombie walking towards the runner; the runner entering its bounding box ahead makes it run.</summary>
	static Transform Zombie(string name)
	{
		// The box is centred 0.9 up and is 1.8 tall, so the zombie spans heights 0 to 1.8.
		GameObject zombie = Prefab(Box(name + "Prefab", null, StageHandler.ENEMY_01, new Vector3(0, 0.9f, 0), new Vector3(0.8f, 1.8f, 0.8f)));
		zombie.tag = StageHandler.ZOMBIE;
		zombie.AddComponent<MeshRenderer>();
		zombie.AddComponent<AudioSource>();
		Animation animation = zombie.AddComponent<Animation>();
		animation["Walk"].wrapMode = animation["Run"].wrapMode = WrapMode.Loop;
		ZombieHandler handler = zombie.AddComponent<ZombieHandler>();
		handler.walkAnimationSpeed = 1;
		handler.ragdollPrefab = Ragdoll(name + "Ragdoll", RagdollHandler.TYPE_ZOMBIE);
		zombie.AddComponent<VisibilityHandler>().zh = handler;
		// Layer 0 trigger, 6 by 6, centred 8 along the zombie's local z, so it covers local z 5 to
		// 11.
		Box("bounding", zombie.transform, 0, new Vector3(0, 1, 8), new Vector3(6, 2, 6)).AddComponent<BoundingHandler>().zh = handler;
		return zombie.transform;
	}

	static Transform Ragdoll(string name, int type)
	{
		GameObject body = Prefab(Object(name, null));
		body.AddComponent<MeshRenderer>();
		RagdollHandler ragdoll = body.AddComponent<RagdollHandler>();
		ragdoll.type = type;
		// The ragdoll root gets a kinematic rigidbody, which physics forces do not move.
		ragdoll.ragdollRootRigidbody = body.AddComponent<Rigidbody>();
		ragdoll.ragdollRootRigidbody.isKinematic = true;
		body.AddComponent<VisibilityHandler>().rh = ragdoll;
		return body.transform;
	}

	/// <summary>
	/// A barrel, barrier or vehicle of the generator, its box centred at height middle. A rolling barrel hangs from
	/// a parent that carries it; a vehicle has its four wheels.
	/// </summary>
	static ElementHandler Element(string name, int type, int layer, Vector3 size, float middle)
	{
		// Only the dynamic barrel gets a separate prefab root named with Prefab, with the box as
		// its child. Every other type's box is itself the prefab and carries that name.
		GameObject parent = type == ElementHandler.TYPE_BARREL_DYNAMIC ? Prefab(Object(name + "Prefab", null)) : null;
		GameObject element = Box(parent == null ? name + "Prefab" : name, parent == null ? null : parent.transform, layer, new Vector3(0, middle, 0), size);
		if (parent == null) Prefab(element);
		ElementHandler handler = element.AddComponent<ElementHandler>();
		handler.type = type;
		// barrelParent is set only for the rolling barrel and stays null otherwise.
		handler.barrelParent = parent == null ? null : parent.transform;
		element.AddComponent<MeshRenderer>();
		element.AddComponent<Rigidbody>();
		element.AddComponent<AudioSource>();
		element.AddComponent<VisibilityHandler>().eh = handler;
		handler.shadowGO = Object("shadow", element.transform);
		// Barrels and barriers get the four wheel objects too, so ElementHandler must declare all
		// four fields.
		foreach (string wheel in new[] { "frontRightWheel", "frontLeftWheel", "backRightWheel", "backLeftWheel" })
			Set(handler, wheel, Object(wheel, element.transform).transform);
		return handler;
	}

	/// <summary>An object with a trigger box on the given layer.</summary>
	static GameObject Box(string name, Transform parent, int layer, Vector3 center, Vector3 size)
	{
		GameObject go = Object(name, parent);
		go.layer = layer;
		BoxCollider box = go.AddComponent<BoxCollider>();
		// Every box starts as a trigger. The runner's collider is the only one set back to solid
		// afterwards.
		box.isTrigger = true;
		box.center = center;
		box.size = size;
		return go;
	}

	static GameObject Prefab(GameObject go)
	{
		// Registers the object with Engine.Prefab and returns it, so the call can wrap a
		// constructor inline.
		Engine.Prefab(go);
		return go;
	}

	/// <summary>
	/// Writes a public instance field by name; the value must match the field's type or SetValue
	/// throws.
	/// </summary>
	static void Set(Component script, string field, object value) { script.GetType().GetField(field).SetValue(script, value); }

	/// <summary>
	/// Gives each unset field of the script (or only those named) a plain object of its type under parent;
	/// what is seen starts hidden, and a button also gets its collider and its script.
	/// </summary>
	static void Fill(Component script, Transform parent, List<string> only)
	{
		// Only public instance fields are visited; private and static fields are never filled.
		foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (only != null && !only.Contains(field.Name)) continue;
			// An array field must already be allocated: only its null slots are filled, named
			// field name plus index (for example howToTransformList0). A null array field matches
			// none of the branches and stays null.
			Array list = field.GetValue(script) as Array;
			if (list != null)
			{
				for (int i = 0; i < list.Length; i++)
					if (list.GetValue(i) == null) list.SetValue(Make(field.Name + i, field.FieldType.GetElementType(), parent), i);
			}
			else if (field.GetValue(script) == null && typeof(Component).IsAssignableFrom(field.FieldType))
				field.SetValue(script, Make(field.Name, field.FieldType, parent));
			else if (field.GetValue(script) == null && field.FieldType == typeof(GameObject))
				field.SetValue(script, Object(field.Name, parent));
		}
	}

	static Component Make(string name, Type type, Transform parent)
	{
		GameObject go = Object(name, parent);
		// Renderers and texts start inactive, so nothing is seen until a script shows it; other
		// kinds start active.
		go.SetActive(!typeof(Renderer).IsAssignableFrom(type) && type != typeof(TextMesh));
		Vector3 place;
		if (places.TryGetValue(name, out place)) go.transform.localPosition = place;
		else if (name.StartsWith("buttonItemPurchase") || name.StartsWith("buttonCoinsPurchase"))
		{
			// Reads the digit just before the eight-letter Renderer suffix. For
			// buttonItemPurchase03Renderer, '3' - '1' gives 2, so x = -0.15 + 0.1 = -0.05 at
			// height 0.1. Coin buttons sit at height 0.05.
			int number = name[name.Length - 9] - '1';
			go.transform.localPosition = new Vector3(-0.15f + 0.05f * number, name.StartsWith("buttonItem") ? 0.1f : 0.05f, 0);
		}
		if (type == typeof(TextMesh))
		{
			go.AddComponent<MeshRenderer>();
			string text;
			TextMesh mesh = go.AddComponent<TextMesh>();
			// Texts not listed in words start empty, and the scripts write them.
			mesh.text = words.TryGetValue(name, out text) ? text : "";
			if (name == "textPause" || name == "textGameOver" || Array.IndexOf(fadingTexts, name) >= 0)
				go.AddComponent<SimpleTextHandler>().autoFadeOut = Array.IndexOf(fadingTexts, name) >= 0;
			// Returns here, so a text never gets a button's collider or handler.
			return mesh;
		}
		// Names ending in OffRenderer start with button but are not treated as buttons, so they
		// get no collider and no button script.
		bool button = name.StartsWith("button") && !name.EndsWith("OffRenderer");
		// Program.Tap needs a collider to find a tap target, so every button gets a tiny 0.02
		// cube.
		if (type == typeof(Collider) || button) go.AddComponent<BoxCollider>().size = new Vector3(0.02f, 0.02f, 0.02f);
		// A Collider field takes the BoxCollider just added instead of adding a second component.
		if (type == typeof(Collider)) return go.GetComponent(typeof(Collider));
		if (type == typeof(Transform)) return go.transform;
		// A particle system also gets a MeshRenderer.
		if (type == typeof(ParticleSystem)) go.AddComponent<MeshRenderer>();
		Component made = go.AddComponent(type);
		if (made is ScreenTransition) ((ScreenTransition)made).screenTransform = go.transform;
		// Buttons with InGame in their name get BounceEffect; all other buttons get
		// ButtonStandardHandler.
		if (button) go.AddComponent(name.Contains("InGame") ? typeof(BounceEffect) : typeof(ButtonStandardHandler));
		return made;
	}

	/// <summary>A new object, at its parent's place when it has one.</summary>
	static GameObject Object(string name, Transform parent)
	{
		GameObject go = new GameObject(name);
		// A root object keeps its default pose. A child gets a zero local position and rotation
		// and unit scale, so it sits exactly on its parent.
		if (parent == null) return go;
		go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localEulerAngles = Vector3.zero;
		go.transform.localScale = new Vector3(1, 1, 1);
		return go;
	}

	/// <summary>
	/// Unlike Make, this neither hides the object nor adds a SimpleTextHandler; it sets the given
	/// text directly.
	/// </summary>
	static TextMesh Text(string name, Transform parent, string text)
	{
		GameObject go = Object(name, parent);
		go.AddComponent<MeshRenderer>();
		TextMesh mesh = go.AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}
}
