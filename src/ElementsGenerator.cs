/*
 * Spawns pooled zombies, static and moving obstacles, coin lines, a star and a magnet at a
 * generation point that moves ahead of the player, choosing lanes and kinds by weighted random
 * rolls. Init clones fixed-size pools under this object once, and each Update reuses the first
 * instance whose isFree flag is set instead of creating objects, skipping any spot where
 * Physics.CheckCapsule finds an overlapping collider. Update runs its blocks in a fixed order:
 * zombies, static obstacles, moving obstacles, star, magnet, coins. Each block is gated by the
 * along-track gap from the generation point to the last element of its own kind and, for most
 * blocks, to the last element of any kind. SetGenPoint and Init must be called before anything
 * spawns, and Clear stops spawning and resets the shared state.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// Unity does not serialize static fields, so the NonSerialized markers on the statics below change
/// nothing; what matters is that each static is shared by every instance, and a runtime change to
/// one, such as DEFAULT_DIST_BTW_COINS or generationEnabled, is seen by all of them.
/// </summary>
[System.Serializable]
public class ElementsGenerator : MonoBehaviour
{
	/// <summary>
	/// Has no initializer, so it holds 0; NO_LANE, RIGHT_LANE and MIDDLE_LANE below are -1, 1 and
	/// 2.
	/// </summary>
	[System.NonSerialized]
	public static int LEFT_LANE;

	/// <summary>
	/// Has no initializer, so COIN_TYPE is 0. lastGeneratedElementType also holds 0 before any
	/// element is placed and after Clear, so the coin gate in Update treats a fresh start as if a
	/// coin had just been laid.
	/// </summary>
	[System.NonSerialized]
	public static int COIN_TYPE;

	/// <summary>
	/// Also 0 by default, so Random.Range(0, 8) in Update covers exactly the eight coin modes 0 to
	/// 7.
	/// </summary>
	[System.NonSerialized]
	public static int COINS_MODE_CENTER;

	/// <summary>
	/// Vertical offset added to every spawn height on top of each prefab's own y. Nothing in this
	/// class sets it except Clear, which resets it to 0. A negative value holds back moving
	/// obstacles.
	/// </summary>
	[System.NonSerialized]
	public static float currentYGenPos;

	/// <summary>
	/// Position of the most recent zombie, static obstacle, star, magnet or coin; moving obstacles
	/// never update it. Most gates require the generation point to be DEFAULT_DIST_BTW_ELEMENTS
	/// past it. Failed probability rolls copy it into the per-kind positions, so per-kind spacing
	/// restarts from here.
	/// </summary>
	private Vector3 lastGeneratedElementPos;

	/// <summary>
	/// Kind of the element at lastGeneratedElementPos, one of ZOMBIE_TYPE, OBSTACLE_TYPE,
	/// STAR_TYPE, MAGNET_TYPE or COIN_TYPE. The coin gate lets a line follow a zombie or coin with
	/// no gap, but after any other kind it waits for the general gap.
	/// </summary>
	private int lastGeneratedElementType;

	/// <summary>
	/// These three positions are the spacing references for zombies, static obstacles and moving
	/// obstacles; each block waits until the generation point is its configured distance past the
	/// matching position.
	/// </summary>
	private Vector3 lastZombiePos;

	private Vector3 lastObstaclePos;

	private Vector3 lastObstacleDynPos;

	/// <summary>
	/// Set when a wave mode is chosen and cleared after the first coin of that wave has been
	/// tested. While it is set, the coin capsule reaches eight units along the line instead of one,
	/// and the coin spacing stays at four.
	/// </summary>
	private bool waveModeStarted;

	/// <summary>
	/// False until a coin run places its first coin; the first pass of a run anchors lastCoinPos
	/// and firstCoinPos at the generation point.
	/// </summary>
	private bool startCoinsGen;

	/// <summary>
	/// Keeps the coin while loop going. It is set false when the line catches up with the
	/// generation point, a wave ends or a capsule test fails, and set true again at the start of
	/// every coin pass.
	/// </summary>
	private bool coinsGenContinous;

	/// <summary>
	/// Current coin pattern, one of the COINS_MODE values 0 to 7; the while loop in Update moves it
	/// through fixed transition tables.
	/// </summary>
	private int coinsGenMode;

	/// <summary>
	/// Coins placed in the current mode. CENTER, LEFT and RIGHT switch after six coins; CENTER_LX
	/// and CENTER_RX switch after one.
	/// </summary>
	private int coinsGenCount;

	/// <summary>
	/// Start of the current coin run. Update compares its straight-line distance to lastCoinPos
	/// against DEFAULT_COINS_GEN_LENGHT to decide when the run ends.
	/// </summary>
	private Vector3 firstCoinPos;

	/// <summary>
	/// Where the latest coin went, or would have gone if its pool had been empty; each new coin is
	/// placed one spacing from it.
	/// </summary>
	private Vector3 lastCoinPos;

	private Vector3 lastStarPos;

	private Vector3 lastMagnetPos;

	/// <summary>
	/// End of the previous coin run, recorded when a run finishes; a new run starts only once the
	/// generation point is DEFAULT_COINS_GEN_DIST past it.
	/// </summary>
	private Vector3 lastCoinsGenerationPos;

	/// <summary>
	/// Phase of the wave arc in radians, from 0 to at most pi. Each wave coin adds 0.15 pi, and the
	/// arc ends once the phase reaches pi.
	/// </summary>
	private float sinAcc;

	/// <summary>
	/// Point where elements are spawned. Update reads its position each frame and does nothing
	/// while it is null.
	/// </summary>
	private Transform genPointTransform;

	private Transform objectTransform;

	private Transform camTransform;

	/// <summary>
	/// Object pools filled once in Init. An instance is reused only while its isFree flag is set.
	/// No pool grows, so when every instance in a pool is busy, that element is skipped.
	/// </summary>
	private ZombieHandler[] zombieMaleList;

	private ZombieHandler[] zombieFemaleList;

	private ElementHandler[] vehicleCarList;

	private ElementHandler[] vehicleVanList;

	private ElementHandler[] barrelStaticList;

	private ElementHandler[] barrelDynamicList;

	private ElementHandler[] barrelExpList;

	private ElementHandler[] barrierLowList;

	private ElementHandler[] barrierHighList;

	/// <summary>
	/// One pool per coin kind. LoopHandler.coinsLevel decides which pool each coin is drawn from.
	/// </summary>
	private BonusHandler[] bonusCoin01List;

	private BonusHandler[] bonusCoin02List;

	private BonusHandler[] bonusCoin03List;

	private BonusHandler[] bonusCoin04List;

	private BonusHandler[] bonusCoin05List;

	/// <summary>
	/// Each holds a single instance. The star gate reads index 0 of the magnet list and the magnet
	/// gate reads index 0 of the star list, so one appears only while the other's instance is free.
	/// </summary>
	private BonusHandler[] bonusStarList;

	private BonusHandler[] bonusMagnetList;

	/// <summary>
	/// Prefab references set in the inspector. Init clones them, and Update reads their y position
	/// as the base spawn height.
	/// </summary>
	public Transform zombieMale01Prefab;

	public Transform zombieMale02Prefab;

	public Transform zombieMale03Prefab;

	public Transform zombieFemale01Prefab;

	public Transform zombieFemale02Prefab;

	public Transform zombieFemale03Prefab;

	public Transform car01Prefab;

	public Transform car02Prefab;

	public Transform car03Prefab;

	public Transform van01Prefab;

	public Transform van02Prefab;

	public Transform barrel01Prefab;

	public Transform barrel02Prefab;

	public Transform barrel03Prefab;

	public Transform barrier01Prefab;

	public Transform barrier02Prefab;

	public Transform bonusCoin01Prefab;

	public Transform bonusCoin02Prefab;

	public Transform bonusCoin03Prefab;

	public Transform bonusCoin04Prefab;

	public Transform bonusCoin05Prefab;

	public Transform bonusStarPrefab;

	public Transform bonusMagnetPrefab;

	/// <summary>
	/// Along-track gap required between the end of one coin run and the start of the next.
	/// </summary>
	[System.NonSerialized]
	public static float DEFAULT_COINS_GEN_DIST = 125f;

	/// <summary>
	/// Base unit for star spacing. The real threshold is this value times (7 minus
	/// LoopHandler.starsFrequencyLevel), so 1500 at level 1 and 250 at level 6.
	/// </summary>
	[System.NonSerialized]
	public static float DEFAULT_STARS_GEN_DIST = 250f;

	/// <summary>
	/// Base unit for magnet spacing, used the same way with LoopHandler.magnetDurationLevel: 1050
	/// at level 1 and 175 at level 6.
	/// </summary>
	[System.NonSerialized]
	public static float DEFAULT_MAGNETS_GEN_DIST = 175f;

	/// <summary>
	/// Maximum straight-line length of one coin run, measured from firstCoinPos to lastCoinPos.
	/// </summary>
	[System.NonSerialized]
	public static float DEFAULT_COINS_GEN_LENGHT = 100.0f;

	/// <summary>
	/// Minimum along-track gap from lastGeneratedElementPos to the generation point for zombies,
	/// static obstacles, stars, magnets, and coins that follow anything other than a coin or
	/// zombie.
	/// </summary>
	[System.NonSerialized]
	public static float DEFAULT_DIST_BTW_ELEMENTS = 4f;

	/// <summary>
	/// Not a constant. Update sets it to 1 inside a wave arc after the arc's first coin and back to
	/// 4 otherwise, and every reset restores 4.
	/// </summary>
	[System.NonSerialized]
	public static float DEFAULT_DIST_BTW_COINS = 4f;

	/// <summary>
	/// Position every stored point is reset to. Gaps are measured only along the travel axis, so
	/// its height of 1000 plays no part in them.
	/// </summary>
	[System.NonSerialized]
	public static Vector3 DEFAULT_POINT = new Vector3(0f, 1000f, 0f);

	[System.NonSerialized]
	public static int NO_LANE = -1;

	[System.NonSerialized]
	public static int RIGHT_LANE = 1;

	[System.NonSerialized]
	public static int MIDDLE_LANE = 2;

	/// <summary>
	/// Kind codes stored in lastGeneratedElementType. Only STAR_TYPE, MAGNET_TYPE, ZOMBIE_TYPE,
	/// OBSTACLE_TYPE and COIN_TYPE are ever assigned here.
	/// </summary>
	[System.NonSerialized]
	public static int STAR_TYPE = 1;

	[System.NonSerialized]
	public static int MAGNET_TYPE = 2;

	[System.NonSerialized]
	public static int BARREL_STATIC_TYPE = 3;

	[System.NonSerialized]
	public static int BARREL_EXPLOSIVE_TYPE = 4;

	[System.NonSerialized]
	public static int BARRIER_LOW_TYPE = 5;

	[System.NonSerialized]
	public static int BARRIER_HIGH_TYPE = 6;

	[System.NonSerialized]
	public static int BARREL_DYNAMIC_TYPE = 7;

	[System.NonSerialized]
	public static int VEHICLE_TYPE = 8;

	[System.NonSerialized]
	public static int ZOMBIE_TYPE = 9;

	[System.NonSerialized]
	public static int OBSTACLE_TYPE = 10;

	/// <summary>
	/// Coin patterns: LEFT, RIGHT and CENTER follow one lane, the WAVE_ modes lay a seven-coin arc
	/// over a lane, and CENTER_LX and CENTER_RX place one coin half of LANE_HALF_WIDTH to either
	/// side of the center.
	/// </summary>
	[System.NonSerialized]
	public static int COINS_MODE_LEFT = 1;

	[System.NonSerialized]
	public static int COINS_MODE_RIGHT = 2;

	[System.NonSerialized]
	public static int COINS_MODE_WAVE_CT = 3;

	[System.NonSerialized]
	public static int COINS_MODE_WAVE_LX = 4;

	[System.NonSerialized]
	public static int COINS_MODE_WAVE_RX = 5;

	[System.NonSerialized]
	public static int COINS_MODE_CENTER_LX = 6;

	[System.NonSerialized]
	public static int COINS_MODE_CENTER_RX = 7;

	/// <summary>
	/// Shared switch: Init sets it true and Clear sets it false. While it is false, Update spawns
	/// nothing and keeps resetting the coin run.
	/// </summary>
	[System.NonSerialized]
	public static bool generationEnabled = true;

	/// <summary>
	/// Caches this object's transform, which Init uses as the parent of every clone, and the main
	/// camera's transform.
	/// </summary>
	public virtual void Awake()
	{
		objectTransform = transform;
		camTransform = Camera.main.transform;
	}

	public virtual void WarmUp()
	{
	}

	/// <summary>
	/// Must be called before Update can spawn. The transform is read every frame, so spawns follow
	/// it as it moves.
	/// </summary>
	public virtual void SetGenPoint( Transform gpTransform )
	{
		genPointTransform = gpTransform;
	}

	/// <summary>
	/// Builds every pool. Each clone is created at its prefab's own position and rotation, parented
	/// under this object, and stored as the handler component found on it or its children.
	/// </summary>
	public virtual void Init()
	{
		// Update is enabled here, but the LevelUp coroutine started at the end of Init turns it
		// off again for one second.
		enabled = true;
		generationEnabled = true;
		zombieMaleList = new ZombieHandler[9];
		zombieFemaleList = new ZombieHandler[9];
		vehicleCarList = new ElementHandler[6];
		vehicleVanList = new ElementHandler[2];
		barrelStaticList = new ElementHandler[6];
		barrelDynamicList = new ElementHandler[6];
		barrelExpList = new ElementHandler[2];
		barrierLowList = new ElementHandler[4];
		barrierHighList = new ElementHandler[4];
		bonusCoin01List = new BonusHandler[30];
		bonusCoin02List = new BonusHandler[25];
		bonusCoin03List = new BonusHandler[20];
		bonusCoin04List = new BonusHandler[15];
		bonusCoin05List = new BonusHandler[10];
		bonusStarList = new BonusHandler[1];
		bonusMagnetList = new BonusHandler[1];
		int i = 0;

		Transform spawnTransform = null;

		Transform newTransform = null;


		// The index modulo 3 chooses the variant, so the nine slots hold three clones of each
		// prefab; the car loop below uses the same pattern to get two of each car.
		for (i = 0; i < zombieMaleList.Length; i++)
		{
			if (i == 0 || i == 3 || i == 6)
			{
				spawnTransform = zombieMale01Prefab;
			}
			else if (i == 1 || i == 4 || i == 7)
			{
				spawnTransform = zombieMale02Prefab;
			}
			else if (i == 2 || i == 5 || i == 8)
			{
				spawnTransform = zombieMale03Prefab;
			}

			newTransform = Instantiate(spawnTransform, spawnTransform.position, spawnTransform.rotation) as Transform;
			newTransform.parent = objectTransform;
			// The pool keeps the handler rather than the root transform. A prefab with no
			// ZombieHandler in its hierarchy leaves a null slot, since GetComponentInChildren
			// returns null when nothing matches.
			zombieMaleList[i] = newTransform.GetComponentInChildren(typeof(ZombieHandler)) as ZombieHandler;
		}

		for (i = 0; i < zombieFemaleList.Length; i++)
		{
			if (i == 0 || i == 3 || i == 6)
			{
				spawnTransform = zombieFemale01Prefab;
			}
			else if (i == 1 || i == 4 || i == 7)
			{
				spawnTransform = zombieFemale02Prefab;
			}
			else if (i == 2 || i == 5 || i == 8)
			{
				spawnTransform = zombieFemale03Prefab;
			}

			newTransform = Instantiate(spawnTransform, spawnTransform.position, spawnTransform.rotation) as Transform;
			newTransform.parent = objectTransform;
			zombieFemaleList[i] = newTransform.GetComponentInChildren(typeof(ZombieHandler)) as ZombieHandler;
		}

		for (i = 0; i < barrelStaticList.Length; i++)
		{
			newTransform = Instantiate(barrel01Prefab, barrel01Prefab.position, barrel01Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			barrelStaticList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		for (i = 0; i < barrelDynamicList.Length; i++)
		{
			newTransform = Instantiate(barrel02Prefab, barrel02Prefab.position, barrel02Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			barrelDynamicList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		for (i = 0; i < barrelExpList.Length; i++)
		{
			newTransform = Instantiate(barrel03Prefab, barrel03Prefab.position, barrel03Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			barrelExpList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		for (i = 0; i < barrierLowList.Length; i++)
		{
			newTransform = Instantiate(barrier01Prefab, barrier01Prefab.position, barrier01Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			barrierLowList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		for (i = 0; i < barrierHighList.Length; i++)
		{
			newTransform = Instantiate(barrier02Prefab, barrier02Prefab.position, barrier02Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			barrierHighList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		for (i = 0; i < vehicleCarList.Length; i++)
		{
			if (i == 0 || i == 3)
			{
				spawnTransform = car01Prefab;
			}
			else if (i == 1 || i == 4)
			{
				spawnTransform = car02Prefab;
			}
			else if (i == 2 || i == 5)
			{
				spawnTransform = car03Prefab;
			}

			newTransform = Instantiate(spawnTransform, spawnTransform.position, spawnTransform.rotation) as Transform;
			newTransform.parent = objectTransform;
			vehicleCarList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		// Slot 0 clones van01Prefab and slot 1 clones van02Prefab.
		for (i = 0; i < vehicleVanList.Length; i++)
		{
			if (i == 0)
			{
				spawnTransform = van01Prefab;
			}
			else if (i == 1)
			{
				spawnTransform = van02Prefab;
			}

			newTransform = Instantiate(spawnTransform, spawnTransform.position, spawnTransform.rotation) as Transform;
			newTransform.parent = objectTransform;
			vehicleVanList[i] = newTransform.GetComponentInChildren(typeof(ElementHandler)) as ElementHandler;
		}

		// Coin pool sizes fall from 30 to 10 across the five kinds, in the same order as the kinds
		// are weighted in Update's coin tables.
		for (i = 0; i < bonusCoin01List.Length; i++)
		{
			newTransform = Instantiate(bonusCoin01Prefab, bonusCoin01Prefab.position, bonusCoin01Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusCoin01List[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		for (i = 0; i < bonusCoin02List.Length; i++)
		{
			newTransform = Instantiate(bonusCoin02Prefab, bonusCoin02Prefab.position, bonusCoin02Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusCoin02List[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		for (i = 0; i < bonusCoin03List.Length; i++)
		{
			newTransform = Instantiate(bonusCoin03Prefab, bonusCoin03Prefab.position, bonusCoin03Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusCoin03List[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		for (i = 0; i < bonusCoin04List.Length; i++)
		{
			newTransform = Instantiate(bonusCoin04Prefab, bonusCoin04Prefab.position, bonusCoin04Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusCoin04List[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		for (i = 0; i < bonusCoin05List.Length; i++)
		{
			newTransform = Instantiate(bonusCoin05Prefab, bonusCoin05Prefab.position, bonusCoin05Prefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusCoin05List[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		// The star and magnet pools each hold one clone.
		for (i = 0; i < bonusStarList.Length; i++)
		{
			newTransform = Instantiate(bonusStarPrefab, bonusStarPrefab.position, bonusStarPrefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusStarList[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		for (i = 0; i < bonusMagnetList.Length; i++)
		{
			newTransform = Instantiate(bonusMagnetPrefab, bonusMagnetPrefab.position, bonusMagnetPrefab.rotation) as Transform;
			newTransform.parent = objectTransform;
			bonusMagnetList[i] = newTransform.GetComponentInChildren(typeof(BonusHandler)) as BonusHandler;
		}

		// Holds off generation for the first second after the pools are built.
		StartCoroutine(LevelUp(1));
	}

	/// <summary>
	/// Setting enabled to false stops Unity from calling Update, while the coroutine keeps running
	/// on the disabled component. Generation therefore resumes after one second of scaled game
	/// time.
	/// </summary>
	public virtual IEnumerator LevelUp( int currentLevel )
	{
		enabled = false;
		yield return new WaitForSeconds(1f);
		enabled = true;
	}

	/// <summary>
	/// Runs once per frame and tries each kind in order, so later blocks see positions written by
	/// earlier ones in the same frame. Every gap is taken along the travel axis: a probe point
	/// copies the stored point and replaces only its z (up or down) or its x (left or right) with
	/// the generation point's value.
	/// </summary>
	public virtual void Update()
	{
		// Any of these conditions stops spawning. Only the player sub-state and the disabled
		// switch also reset the coin run, so a plain pause leaves the run where it was.
		if ((LoopHandler.gameInPause || !generationEnabled || PlayerHandler.subState != PlayerHandler.NONE || genPointTransform == null))
		{
			if ((PlayerHandler.subState != PlayerHandler.NONE || !generationEnabled))
			{
				sinAcc = 0;
				coinsGenCount = 0;
				startCoinsGen = false;
				coinsGenContinous = true;
				// Range with int arguments excludes the maximum, so this picks 0 to 7, one of the
				// eight coin modes. Picking a wave also sets waveModeStarted, which gives the
				// wave's first coin the long capsule test.
				coinsGenMode = UnityEngine.Random.Range(0, 8);

				if (((coinsGenMode == COINS_MODE_WAVE_CT) || 
					(coinsGenMode == COINS_MODE_WAVE_LX) || 
					(coinsGenMode == COINS_MODE_WAVE_RX)))
				{
					waveModeStarted = true;
				}

				// Restores the normal spacing in case the reset cut into a wave arc.
				DEFAULT_DIST_BTW_COINS = 4f;
			}
		}
		else
		{
			// zombieRand is reused further down as the roll for obstacles, bonuses and coins, and
			// zombiePrefab, zombieGenPos and zombieGenDir are reused for obstacles, bonuses and
			// coin capsules.
			int zombieRand = 0;

			int zombieRand2 = 0;

			int obstacleProb = 0;

			int obstacleAcuSt = 0;

			int obstacleAcuEx = 0;

			int obstacleAcuLo = 0;

			Vector3 zombieGenPos = Vector3.zero;

			Vector3 zombieGenDir = Vector3.zero;

			Vector3 coinGenPos = Vector3.zero;

			Vector3 coinGenDir = Vector3.zero;

			// This flag is local and true every frame. It forces distToLastGenElement to be measured once
			// before the zombie block. Later blocks re-measure it only when something was placed
			// in between.
			bool startAreaTest = true;

			int distToLastGenElement = 0;

			Transform zombiePrefab = null;

			ZombieHandler[] zombieGenArr = null;

			ElementHandler[] obstacleGenArr = null;

			BonusHandler[] bonusGenArr = null;

			float distToLastZombiePos = 0f;

			if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
			{
				// Only z differs between the two points, so the result is |generation z -
				// lastZombiePos.z|; for example, 100 and 130 give 30. If currentDir matches none
				// of the four directions, every gap stays 0, which keeps every gate that also
				// tests the general gap closed.
				distToLastZombiePos = Vector3.Distance(new Vector3(lastZombiePos.x, lastZombiePos.y, genPointTransform.position.z), lastZombiePos);
			}
			else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
			{
				distToLastZombiePos = Vector3.Distance(new Vector3(genPointTransform.position.x, lastZombiePos.y, lastZombiePos.z), lastZombiePos);
			}

			if (startAreaTest)
			{
				startAreaTest = false;

				if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
				{
					// Truncated to int, so a gap of 3.9 counts as 3 and still fails the 4-unit
					// minimum.
					distToLastGenElement = (int)Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos);
				}
				else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
				}
			}

			// Zombies need both their own spacing, LevelsConfigurator.ZOMBIES_GEN_DIST, and the
			// general gap.
			if (!(distToLastZombiePos < LevelsConfigurator.ZOMBIES_GEN_DIST || distToLastGenElement < DEFAULT_DIST_BTW_ELEMENTS))
			{
				// The roll runs from 0 to 100 and passes on <=, so a ZOMBIE_PROB of 100 always
				// passes and even a ZOMBIE_PROB of 0 passes on a roll of 0.
				if ((UnityEngine.Random.Range(0, 101) <= LevelsConfigurator.ZOMBIE_PROB))
				{
					// All zombies in this loop are placed at the generation point's along-track
					// position and differ only by lane; the capsule tests below decide whether a
					// lane is still open.
					for (int zombieCount = 0; zombieCount < LevelsConfigurator.ZOMBIE_COUNT; zombieCount++)
					{
						// Male and female pools are chosen 50/50 for each zombie.
						zombieRand2 = UnityEngine.Random.Range(1, 101);

						if (zombieRand2 <= 50)
						{
							zombieGenArr = zombieMaleList;
							// The spawn height always comes from the first male or female prefab,
							// whichever variant the pool hands out.
							zombiePrefab = zombieMale01Prefab;
						}
						else
						{
							zombieGenArr = zombieFemaleList;
							zombiePrefab = zombieFemale01Prefab;
						}

						zombieRand = UnityEngine.Random.Range(1, 101);

						if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
						{
							// The test capsule reaches 14 units ahead in the travel direction and
							// 0.15 units up.
							zombieGenDir = new Vector3(0f, 0.15f, 14.0f);

							// Rolls 1 to 33 choose the right lane, 34 to 66 the left lane and 67
							// to 100 the center, so the center gets 34 of 100.
							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
						{
							zombieGenDir = new Vector3(0f, 0.15f, -14.0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
						{
							zombieGenDir = new Vector3(-14.0f, 0.15f, 0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
							}
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
						{
							zombieGenDir = new Vector3(14.0f, 0.15f, 0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
							}
						}

						// Only the ENEMY_01 layer is tested; the & 31 keeps the shift inside an
						// int's 32 bits.
						int layerMaskToCheck = 1 << (StageHandler.ENEMY_01 & 31);

						bool zombieGenSuccess = true;

						// A hit inside the 1.2-radius capsule means the lane is taken. One retry
						// is then made at a position between lanes with a fresh 50/50 roll.
						if ((UnityEngine.Physics.CheckCapsule(zombieGenPos, zombieGenPos + zombieGenDir, 1.2f, layerMaskToCheck)))
						{
							// For up and down, the retry is offset by half of LANE_HALF_WIDTH from
							// the right or left lane point, with the sign flipped between the two
							// directions.
							zombieRand = UnityEngine.Random.Range(1, 101);

							if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
							{
								zombieGenDir = new Vector3(0f, 0.15f, 14.0f);

								if (zombieRand <= 50)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
							{
								zombieGenDir = new Vector3(0f, 0.15f, -14.0f);

								if (zombieRand <= 50)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
							{
								zombieGenDir = new Vector3(-14.0f, 0.15f, 0f);

								if (zombieRand <= 50)
								{
									// For left and right, the retry is offset by half of
									// LANE_HALF_WIDTH to either side of the center point instead.
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
							{
								zombieGenDir = new Vector3(14.0f, 0.15f, 0f);

								if (zombieRand <= 50)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
							}

							// A second hit drops this zombie; the loop still moves on to the next
							// count.
							if ((UnityEngine.Physics.CheckCapsule(zombieGenPos, zombieGenPos + zombieGenDir, 1.2f, layerMaskToCheck)))
							{
								zombieGenSuccess = false;
							}
						}

						if (zombieGenSuccess)
						{
							// Takes the first free instance. If all nine are busy, nothing is
							// placed and none of the last-position fields change.
							foreach ( ZombieHandler zombieForTransform in zombieGenArr )
							{
								if ( zombieForTransform.isFree )
								{
									zombieForTransform.InitElement( zombieGenPos );
									lastZombiePos = zombieGenPos;
									startAreaTest = true;
									lastGeneratedElementType = ZOMBIE_TYPE;
									lastGeneratedElementPos = lastZombiePos;
									break;
								}
							}
						}
					}
				}
				else
				{
					// A failed roll moves the zombie reference to the last element of any kind, so
					// the next try waits ZOMBIES_GEN_DIST from there rather than rolling again
					// every frame.
					lastZombiePos = lastGeneratedElementPos;
				}
			}

			float distToLastObstaclePos = 0f;

			float distToLastObstacleDynPos = 0f;

			if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
			{
				distToLastObstaclePos = Vector3.Distance(new Vector3(lastObstaclePos.x, lastObstaclePos.y, genPointTransform.position.z), lastObstaclePos);

				distToLastObstacleDynPos = Vector3.Distance(new Vector3(lastObstacleDynPos.x, lastObstacleDynPos.y, genPointTransform.position.z), lastObstacleDynPos);
			}
			else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
			{
				distToLastObstaclePos = Vector3.Distance(new Vector3(genPointTransform.position.x, lastObstaclePos.y, lastObstaclePos.z), lastObstaclePos);

				distToLastObstacleDynPos = Vector3.Distance(new Vector3(genPointTransform.position.x, lastObstacleDynPos.y, lastObstacleDynPos.z), lastObstacleDynPos);
			}

			if (startAreaTest)
			{
				startAreaTest = false;

				if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos);
				}
				else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
				}
			}

			// Static obstacles need LevelsConfigurator.OBSTACLES_GEN_DIST and the general gap,
			// measured again from a zombie placed this frame.
			if (!(distToLastObstaclePos < LevelsConfigurator.OBSTACLES_GEN_DIST || distToLastGenElement < DEFAULT_DIST_BTW_ELEMENTS))
			{
				// The gate is checked once for the whole loop, so all OBSTACLE_COUNT rolls share
				// it and can fill several lanes at the same along-track position.
				for (int obstacleCount = 0; obstacleCount < LevelsConfigurator.OBSTACLE_COUNT; obstacleCount++)
				{
					// The roll here runs from 0 to 100, not 1 to 100.
					zombieRand = UnityEngine.Random.Range(0, 101);

					obstacleProb = LevelsConfigurator.BARRELS_STATIC_PROB;

					obstacleAcuSt = obstacleProb + LevelsConfigurator.BARRELS_EXPLOSIVE_PROB;

					obstacleAcuEx = obstacleAcuSt + LevelsConfigurator.BARRIERS_LOW_PROB;

					obstacleAcuLo = obstacleAcuEx + LevelsConfigurator.BARRIERS_HIGH_PROB;

					// The four probabilities stack into cumulative bounds. With 40, 10, 20 and 20
					// the bounds are 40, 50, 70 and 90: a roll of 45 picks an explosive barrel,
					// while 95 and 0 pick nothing because every range starts above 0.
					if (zombieRand > 0 && zombieRand <= obstacleProb)
					{
						obstacleGenArr = barrelStaticList;
						zombiePrefab = barrel01Prefab;
					}
					else if (zombieRand > obstacleProb && zombieRand <= obstacleAcuSt)
					{
						obstacleGenArr = barrelExpList;
						zombiePrefab = barrel03Prefab;
					}
					else if (zombieRand > obstacleAcuSt && zombieRand <= obstacleAcuEx)
					{
						obstacleGenArr = barrierLowList;
						zombiePrefab = barrier01Prefab;
					}
					else if (zombieRand > obstacleAcuEx && zombieRand <= obstacleAcuLo)
					{
						obstacleGenArr = barrierHighList;
						// Both barrier pools take their spawn height from barrier01Prefab.
						zombiePrefab = barrier01Prefab;
					}
					else
					{
						// A roll outside every range spawns nothing, and the else branch further
						// down moves lastObstaclePos to the last element.
						obstacleGenArr = null;
					}

					if (!object.ReferenceEquals(obstacleGenArr, null))
					{
						zombieRand = UnityEngine.Random.Range(1, 101);

						if ((obstacleGenArr == barrelStaticList))
						{
							if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
							{
								// Obstacle capsules reach only 2 units forward, with no height
								// offset.
								zombieGenDir = new Vector3(0f, 0f, 2.0f);

								// Static barrels split 28/28/28 over the right, left and center
								// lanes. The last 16 rolls place them on two side positions offset
								// by half of LANE_HALF_WIDTH.
								if (zombieRand <= 28)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 56)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 84)
								{
									zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 92)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
							{
								zombieGenDir = new Vector3(0f, 0f, -2.0f);

								if (zombieRand <= 28)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 56)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 84)
								{
									zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 92)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
							{
								zombieGenDir = new Vector3(-2.0f, 0f, 0f);

								if (zombieRand <= 28)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
								}
								else if (zombieRand <= 56)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
								}
								else if (zombieRand <= 84)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
								}
								else if (zombieRand <= 92)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
							{
								zombieGenDir = new Vector3(2.0f, 0f, 0f);

								if (zombieRand <= 28)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
								}
								else if (zombieRand <= 56)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
								}
								else if (zombieRand <= 84)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
								}
								else if (zombieRand <= 92)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
							}
						}
						else if ((obstacleGenArr == barrierLowList || obstacleGenArr == barrierHighList || obstacleGenArr == barrelExpList))
						{
							if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
							{
								zombieGenDir = new Vector3(0f, 0f, 2.0f);

								// Explosive barrels and both barrier kinds use an even three-lane
								// split of 33/33/34 with no side positions.
								if (zombieRand <= 33)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 66)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
							{
								zombieGenDir = new Vector3(0f, 0f, -2.0f);

								if (zombieRand <= 33)
								{
									zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 66)
								{
									zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
							{
								zombieGenDir = new Vector3(-2.0f, 0f, 0f);

								if (zombieRand <= 33)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
								}
								else if (zombieRand <= 66)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
							{
								zombieGenDir = new Vector3(2.0f, 0f, 0f);

								if (zombieRand <= 33)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
								}
								else if (zombieRand <= 66)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
								}
								else if (zombieRand <= 100)
								{
									zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
								}
							}
						}

						// Unlike zombies, static obstacles are also kept off colliders on the
						// BONUS_COIN layer.
						int layerMaskToCheck = 1 << (StageHandler.ENEMY_01 & 31) |
											1 << (StageHandler.BONUS_COIN & 31);

						bool obstacleGenSuccess = true;

						// A hit inside the 1.4-radius capsule skips this obstacle; there is no
						// retry at another position.
						if ((UnityEngine.Physics.CheckCapsule(zombieGenPos, zombieGenPos + zombieGenDir, 1.4f, layerMaskToCheck)))
						{
							obstacleGenSuccess = false;
						}

						if (obstacleGenSuccess)
						{
							// The first free instance wins; a full pool skips the obstacle without
							// touching the last positions.
							foreach ( ElementHandler elementForTransform in obstacleGenArr )
							{
								if ( elementForTransform.isFree )
								{
									elementForTransform.InitElement( zombieGenPos );
									lastObstaclePos = zombieGenPos;
									startAreaTest = true;
									lastGeneratedElementType = OBSTACLE_TYPE;
									lastGeneratedElementPos = lastObstaclePos;
									break;
								}
							}
						}
					}
					else
					{
						// This runs once per empty roll inside the count loop, so a single empty
						// roll pulls the reference back to the last element.
						lastObstaclePos = lastGeneratedElementPos;
					}
				}
			}

			// Moving obstacles do not test the general gap and never update
			// lastGeneratedElementPos or lastGeneratedElementType, so no other block spaces itself
			// from them. They are also held off while currentYGenPos is negative.
			if (!(distToLastObstacleDynPos < LevelsConfigurator.OBSTACLES_DYN_GEN_DIST || currentYGenPos < 0))
			{
				// Uses the same cumulative scheme with three kinds (dynamic barrel, car, van). A
				// roll of 0 or above the sum spawns nothing.
				zombieRand = UnityEngine.Random.Range(0, 101);

				obstacleProb = LevelsConfigurator.BARRELS_DYNAMIC_PROB;

				obstacleAcuSt = obstacleProb + LevelsConfigurator.VEHICLES_CAR_PROB;

				obstacleAcuEx = obstacleAcuSt + LevelsConfigurator.VEHICLES_VAN_PROB;

				if (zombieRand > 0 && zombieRand <= obstacleProb)
				{
					obstacleGenArr = barrelDynamicList;
					zombiePrefab = barrel02Prefab;
				}
				else if (zombieRand > obstacleProb && zombieRand <= obstacleAcuSt)
				{
					obstacleGenArr = vehicleCarList;
					zombiePrefab = car01Prefab;
				}
				else if (zombieRand > obstacleAcuSt && zombieRand <= obstacleAcuEx)
				{
					obstacleGenArr = vehicleVanList;
					zombiePrefab = van01Prefab;
				}
				else
				{
					obstacleGenArr = null;
				}

				if (!object.ReferenceEquals(obstacleGenArr, null))
				{
					// A dynamic barrel pick tries three instances and a car or van pick tries two,
					// and each try rolls its own lane.
					int numElementsToGenerate = 0;

					if (obstacleGenArr == barrelDynamicList)
					{
						numElementsToGenerate = 3;
					}
					else
					{
						numElementsToGenerate = 2;
					}

					for (int auxC = 0; auxC < numElementsToGenerate; auxC++)
					{
						zombieRand = UnityEngine.Random.Range(1, 101);

						if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
						{
							// This capsule reaches 46 units forward, so a lane is refused when
							// anything on ENEMY_01 lies anywhere in that stretch.
							zombieGenDir = new Vector3(0f, 0f, 46.0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
						{
							zombieGenDir = new Vector3(0f, 0f, -46.0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(PlayerHandler.rightPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(PlayerHandler.leftPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(PlayerHandler.centerPoint.x, zombiePrefab.position.y + currentYGenPos, genPointTransform.position.z);
							}
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
						{
							zombieGenDir = new Vector3(-46.0f, 0f, 0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
							}
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
						{
							zombieGenDir = new Vector3(46.0f, 0f, 0f);

							if (zombieRand <= 33)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
							}
							else if (zombieRand <= 66)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
							}
							else if (zombieRand <= 100)
							{
								zombieGenPos = new Vector3(genPointTransform.position.x, zombiePrefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
							}
						}

						// Only ENEMY_01 is tested, with radius 1.4; a hit drops this try.
						int layerMaskToCheck = 1 << (StageHandler.ENEMY_01 & 31);

						bool obstacleGenSuccess = true;

						if ((UnityEngine.Physics.CheckCapsule(zombieGenPos, zombieGenPos + zombieGenDir, 1.4f, layerMaskToCheck)))
						{
							obstacleGenSuccess = false;
						}

						if (obstacleGenSuccess)
						{
							foreach ( ElementHandler elementForTransform in obstacleGenArr )
							{
								if ( elementForTransform.isFree )
								{
									// Both car and van instances have their type set to TYPE_CAR_1
									// before InitElement is called.
									if (( obstacleGenArr == vehicleCarList || obstacleGenArr == vehicleVanList ))
									{
										elementForTransform.type = ElementHandler.TYPE_CAR_1;
									}
									elementForTransform.InitElement( zombieGenPos );
									// Only lastObstacleDynPos moves; startAreaTest and the shared
									// last element are left as they were.
									lastObstacleDynPos = zombieGenPos;
									break;
								}
							}
						}
					}
				}
				else
				{
					// An empty roll moves the reference to the last element of any kind, so the
					// next try waits OBSTACLES_DYN_GEN_DIST from there.
					lastObstacleDynPos = lastGeneratedElementPos;
				}
			}

			float distToLastCoinPos = 0f;

			float distToFirstCoinPos = 0f;

			float distToCurrentStarPos = 0f;

			float distToCurrentMagnetPos = 0f;

			if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
			{
				// Measured from the end of the previous coin run, not from the latest coin.
				distToLastCoinPos = Vector3.Distance(new Vector3(lastCoinsGenerationPos.x, lastCoinsGenerationPos.y, genPointTransform.position.z), lastCoinsGenerationPos);

				// A straight-line length that does not depend on direction. It is 0 right after a
				// reset, when both points are set equal.
				distToFirstCoinPos = Vector3.Distance(lastCoinPos, firstCoinPos);

				distToCurrentStarPos = Vector3.Distance(new Vector3(lastStarPos.x, lastStarPos.y, genPointTransform.position.z), lastStarPos);

				distToCurrentMagnetPos = Vector3.Distance(new Vector3(lastMagnetPos.x, lastMagnetPos.y, genPointTransform.position.z), lastMagnetPos);
			}
			else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
			{
				distToLastCoinPos = Vector3.Distance(new Vector3(genPointTransform.position.x, lastCoinsGenerationPos.y, lastCoinsGenerationPos.z), lastCoinsGenerationPos);

				distToFirstCoinPos = Vector3.Distance(lastCoinPos, firstCoinPos);

				distToCurrentStarPos = Vector3.Distance(new Vector3(genPointTransform.position.x, lastStarPos.y, lastStarPos.z), lastStarPos);

				distToCurrentMagnetPos = Vector3.Distance(new Vector3(genPointTransform.position.x, lastMagnetPos.y, lastMagnetPos.z), lastMagnetPos);
			}

			if (startAreaTest)
			{
				startAreaTest = false;

				if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos);
				}
				else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
				}
			}

			// Stars need a gap of DEFAULT_STARS_GEN_DIST times (7 minus starsFrequencyLevel), a
			// free magnet instance, and the general gap.
			if (!(distToCurrentStarPos < DEFAULT_STARS_GEN_DIST + (DEFAULT_STARS_GEN_DIST * 6 - LoopHandler.starsFrequencyLevel * DEFAULT_STARS_GEN_DIST) || !bonusMagnetList[0].isFree || distToLastGenElement < DEFAULT_DIST_BTW_ELEMENTS))
			{
				// This test uses a strict <, unlike the zombie roll, so a BONUS_STAR_PROB of 0
				// never passes and 100 passes on every roll except 100.
				if ((UnityEngine.Random.Range(0, 101) < LevelsConfigurator.BONUS_STAR_PROB))
				{
					zombieRand = UnityEngine.Random.Range(1, 101);

					if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
					{
						// For bonuses, coinGenDir is passed to InitElement as the second argument.
						// Its y value is 0, 180, 270 or 90 for up, down, left and right.
						coinGenDir = new Vector3(0f, 0f, 0f);

						// Stars go only to the two side positions, offset by half of
						// LANE_HALF_WIDTH from the right or left lane point, chosen 50/50.
						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(PlayerHandler.rightPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(PlayerHandler.leftPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
					}
					else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
					{
						coinGenDir = new Vector3(0f, 180.0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(PlayerHandler.rightPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(PlayerHandler.leftPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusStarPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
					}
					else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
					{
						coinGenDir = new Vector3(0f, 270.0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusStarPrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusStarPrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
					}
					else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
					{
						coinGenDir = new Vector3(0f, 90.0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusStarPrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusStarPrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
					}

					// The single star is reused only when it is free. If it is busy, no star is
					// placed, and lastStarPos also stays put because the failed-roll branch is not
					// taken.
					foreach ( BonusHandler bonusForTransform in bonusStarList )
					{
						if ( bonusForTransform.isFree )
						{
							bonusForTransform.InitElement( zombieGenPos, coinGenDir );
							lastStarPos = zombieGenPos;
							startAreaTest = true;
							lastGeneratedElementType = STAR_TYPE;
							lastGeneratedElementPos = lastStarPos;
							break;
						}
					}
				}
				else
				{
					// A failed roll restarts star spacing from the last element.
					lastStarPos = lastGeneratedElementPos;
				}
			}

			if (startAreaTest)
			{
				startAreaTest = false;

				if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos);
				}
				else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
				}
			}

			// Same layout as the star block, with magnet numbers and a free star required. Because
			// the general gap is measured again first, a star placed this frame measures 0 and
			// keeps the magnet out for the rest of the frame.
			if (!(distToCurrentMagnetPos < DEFAULT_MAGNETS_GEN_DIST + (DEFAULT_MAGNETS_GEN_DIST * 6 - LoopHandler.magnetDurationLevel * DEFAULT_MAGNETS_GEN_DIST) || !bonusStarList[0].isFree || distToLastGenElement < DEFAULT_DIST_BTW_ELEMENTS))
			{
				if ((UnityEngine.Random.Range(0, 101) < LevelsConfigurator.BONUS_MAGNET_PROB))
				{
					zombieRand = UnityEngine.Random.Range(1, 101);

					if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
					{
						coinGenDir = new Vector3(0f, 0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(PlayerHandler.rightPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusMagnetPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(PlayerHandler.leftPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusMagnetPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
					}
					else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
					{
						coinGenDir = new Vector3(0f, 180.0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(PlayerHandler.rightPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusMagnetPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(PlayerHandler.leftPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusMagnetPrefab.position.y + currentYGenPos, genPointTransform.position.z);
						}
					}
					else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
					{
						coinGenDir = new Vector3(0f, 270.0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusMagnetPrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusMagnetPrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
					}
					else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
					{
						coinGenDir = new Vector3(0f, 90.0f, 0f);

						if (zombieRand <= 50)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusMagnetPrefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
						else if (zombieRand <= 100)
						{
							zombieGenPos = new Vector3(genPointTransform.position.x, bonusMagnetPrefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
						}
					}

					foreach ( BonusHandler bonusForTransform in bonusMagnetList )
					{
						if ( bonusForTransform.isFree )
						{
							bonusForTransform.InitElement( zombieGenPos, coinGenDir );
							lastMagnetPos = zombieGenPos;
							startAreaTest = true;
							lastGeneratedElementType = MAGNET_TYPE;
							lastGeneratedElementPos = lastMagnetPos;
							break;
						}
					}
				}
				else
				{
					lastMagnetPos = lastGeneratedElementPos;
				}
			}

			if (startAreaTest)
			{
				startAreaTest = false;

				if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP || PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(lastGeneratedElementPos.x, lastGeneratedElementPos.y, genPointTransform.position.z), lastGeneratedElementPos);
				}
				else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT || PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
				{
					distToLastGenElement = (int)Vector3.Distance(new Vector3(genPointTransform.position.x, lastGeneratedElementPos.y, lastGeneratedElementPos.z), lastGeneratedElementPos);
				}
			}

			// Coins first wait until the generation point is DEFAULT_COINS_GEN_DIST, 125 units,
			// past the end of the previous run.
			if (!(distToLastCoinPos < DEFAULT_COINS_GEN_DIST))
			{
				// A run keeps going while its length is at most DEFAULT_COINS_GEN_LENGHT, 100
				// units; beyond that, the else branch ends the run.
				if (!(distToFirstCoinPos > DEFAULT_COINS_GEN_LENGHT))
				{
					// A line may follow a coin or zombie with no gap, but after anything else the
					// general gap applies. A star or magnet placed this frame measures 0 here and
					// keeps coins out.
					if ((lastGeneratedElementType == COIN_TYPE || lastGeneratedElementType == ZOMBIE_TYPE || !(distToLastGenElement < DEFAULT_DIST_BTW_ELEMENTS)))
					{
						coinsGenContinous = true;

						// The first pass of a run anchors both ends at the generation point, so it
						// places nothing yet except in a wave mode.
						if (!startCoinsGen)
						{
							startCoinsGen = true;
							lastCoinPos = genPointTransform.position;
							firstCoinPos = lastCoinPos;
						}

						// If lastCoinPos is at least 40 units from the generation point (for up,
						// lastCoinPos.z >= generation z + 40; the other directions mirror this),
						// the line restarts at the generation point instead of filling the gap
						// coin by coin.
						if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP) && !(lastCoinPos.z < genPointTransform.position.z + 40.0f))
						{
							lastCoinPos = genPointTransform.position;
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN) && !(lastCoinPos.z > genPointTransform.position.z - 40.0f))
						{
							lastCoinPos = genPointTransform.position;
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT) && !(lastCoinPos.x > genPointTransform.position.x - 40.0f))
						{
							lastCoinPos = genPointTransform.position;
						}
						else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT) && !(lastCoinPos.x < genPointTransform.position.x + 40.0f))
						{
							lastCoinPos = genPointTransform.position;
						}

						// Places coins one spacing apart until the line reaches the generation
						// point, a wave ends, a capsule test fails, or the chosen pool has no free
						// coin.
						while (coinsGenContinous)
						{
							// Wave modes skip this stop test, so a whole arc is laid in one frame
							// regardless of where the generation point is.
							if (!(coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))
							{
								// For up, coins step toward lower z, and the loop stops once
								// lastCoinPos.z is less than one spacing above the generation
								// point. Example: last coin at 20, generation point at 10, spacing
								// 4: coins go to 16 and 12, then 12 < 14 stops the loop.
								if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP) && !(lastCoinPos.z >= genPointTransform.position.z + DEFAULT_DIST_BTW_COINS))
								{
									coinsGenContinous = false;
									break;
								}
								else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN) && !(lastCoinPos.z <= genPointTransform.position.z - DEFAULT_DIST_BTW_COINS))
								{
									coinsGenContinous = false;
									break;
								}
								else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT) && !(lastCoinPos.x <= genPointTransform.position.x - DEFAULT_DIST_BTW_COINS))
								{
									coinsGenContinous = false;
									break;
								}
								else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT) && !(lastCoinPos.x >= genPointTransform.position.x + DEFAULT_DIST_BTW_COINS))
								{
									coinsGenContinous = false;
									break;
								}
							}

							// Lane modes switch once more than five coins have been placed, that
							// is after six, and the coin placed in this same iteration already
							// uses the new mode.
							if ((((coinsGenMode == COINS_MODE_CENTER || coinsGenMode == COINS_MODE_LEFT || coinsGenMode == COINS_MODE_RIGHT))))
							{
								if (coinsGenCount > 5)
								{
									sinAcc = 0;
									coinsGenCount = 0;
									waveModeStarted = false;
									zombieRand = UnityEngine.Random.Range(1, 101);

									// From CENTER: rolls 1 to 25 stay in CENTER with a fresh
									// count, 26 to 50 go to CENTER_LX, 51 to 75 to CENTER_RX, and
									// 76 to 100 to a center wave.
									if (coinsGenMode == COINS_MODE_CENTER)
									{
										if (zombieRand <= 25)
										{
											coinsGenMode = COINS_MODE_CENTER;
										}
										else if (zombieRand <= 50)
										{
											coinsGenMode = COINS_MODE_CENTER_LX;
										}
										else if (zombieRand <= 75)
										{
											coinsGenMode = COINS_MODE_CENTER_RX;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_WAVE_CT;
											waveModeStarted = true;
										}
									}
									else if (coinsGenMode == COINS_MODE_LEFT)
									{
										// From LEFT, and from RIGHT below, the roll splits into
										// thirds: the offset mode on that side, the same lane with
										// a fresh count, or a wave over that lane.
										if (zombieRand <= 33)
										{
											coinsGenMode = COINS_MODE_CENTER_LX;
										}
										else if (zombieRand <= 66)
										{
											coinsGenMode = COINS_MODE_LEFT;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_WAVE_LX;
											waveModeStarted = true;
										}
									}
									else if (coinsGenMode == COINS_MODE_RIGHT)
									{
										if (zombieRand <= 33)
										{
											coinsGenMode = COINS_MODE_CENTER_RX;
										}
										else if (zombieRand <= 66)
										{
											coinsGenMode = COINS_MODE_RIGHT;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_WAVE_RX;
											waveModeStarted = true;
										}
									}
								}
							}
							else if ((((coinsGenMode == COINS_MODE_CENTER_LX || coinsGenMode == COINS_MODE_CENTER_RX))))
							{
								// Offset modes last one coin, then switch 50/50 to CENTER or to
								// the lane mode on their own side.
								if (coinsGenCount > 0)
								{
									sinAcc = 0;
									coinsGenCount = 0;
									waveModeStarted = false;
									zombieRand = UnityEngine.Random.Range(1, 101);

									if (coinsGenMode == COINS_MODE_CENTER_LX)
									{
										if (zombieRand <= 50)
										{
											coinsGenMode = COINS_MODE_CENTER;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_LEFT;
										}
									}
									else if (coinsGenMode == COINS_MODE_CENTER_RX)
									{
										if (zombieRand <= 50)
										{
											coinsGenMode = COINS_MODE_CENTER;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_RIGHT;
										}
									}
								}
							}
							else if ((((coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))))
							{
								// A wave ends once sinAcc has reached pi. A follow-up mode is
								// picked and the loop exits, and the next frame's pass starts the
								// new mode.
								if (!(sinAcc < Mathf.PI))
								{
									sinAcc = 0;
									coinsGenCount = 0;
									waveModeStarted = false;
									zombieRand = UnityEngine.Random.Range(1, 101);

									if (coinsGenMode == COINS_MODE_WAVE_CT)
									{
										if (zombieRand <= 33)
										{
											coinsGenMode = COINS_MODE_CENTER;
										}
										else if (zombieRand <= 66)
										{
											coinsGenMode = COINS_MODE_CENTER_LX;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_CENTER_RX;
										}
									}
									else if (coinsGenMode == COINS_MODE_WAVE_LX)
									{
										if (zombieRand <= 50)
										{
											coinsGenMode = COINS_MODE_LEFT;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_CENTER_LX;
										}
									}
									else if (coinsGenMode == COINS_MODE_WAVE_RX)
									{
										if (zombieRand <= 50)
										{
											coinsGenMode = COINS_MODE_RIGHT;
										}
										else if (zombieRand <= 100)
										{
											coinsGenMode = COINS_MODE_CENTER_RX;
										}
									}
									
									// Leaving here, rather than falling through, means the new
									// mode places its first coin on a later pass.
									coinsGenContinous = false;
									break;
								}
							}

							// Inside a wave, only the first coin (sinAcc still 0, or
							// waveModeStarted still set) uses spacing 4; the rest are 1 apart, so
							// a seven-coin arc spans 4 + 6 = 10 units from the previous coin.
							if ((((coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))) && !(sinAcc <= 0) && !waveModeStarted)
							{
								DEFAULT_DIST_BTW_COINS = 1f;
							}
							else
							{
								DEFAULT_DIST_BTW_COINS = 4f;
							}

							// yMoveDampCoinWave is the phase step as a fraction of pi, and
							// yMoveDampCoin is a fixed lift added only to wave coins.
							float yMoveDampCoinWave = 0.15f;

							float yMoveDampCoin = 0.4f;

							if ((PlayerHandler.currentDir == PlayerHandler.DIR_UP))
							{
								coinGenDir = new Vector3(0f, 0f, 0f);

								// zombieGenDir is reused as the coin capsule direction, one unit
								// in +z for up.
								zombieGenDir = new Vector3(0f, 0f, 1.0f);

								if (coinsGenMode == COINS_MODE_CENTER)
								{
									coinGenPos = new Vector3(PlayerHandler.centerPoint.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_LEFT)
								{
									coinGenPos = new Vector3(PlayerHandler.leftPoint.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_RIGHT)
								{
									coinGenPos = new Vector3(PlayerHandler.rightPoint.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_CENTER_LX)
								{
									coinGenPos = new Vector3(PlayerHandler.centerPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_CENTER_RX)
								{
									coinGenPos = new Vector3(PlayerHandler.centerPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if ((((coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))))
								{
									// Phases run 0.15 pi up to 0.9 pi for the first six coins; the
									// seventh would reach 1.05 pi and is clamped to pi, where the
									// sine is 0, and the next iteration ends the wave.
									sinAcc += Mathf.PI * yMoveDampCoinWave;

									if (!(sinAcc <= Mathf.PI))
									{
										sinAcc = Mathf.PI;
									}

									if (coinsGenMode == COINS_MODE_WAVE_CT)
									{
										// Height is the prefab base plus currentYGenPos, plus
										// sin(phase) times PlayerHandler.PLAYER_BASE_MAX_Y, plus
										// 0.4; the highest coin sits at phase 0.45 pi.
										coinGenPos = new Vector3(PlayerHandler.centerPoint.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, genPointTransform.position.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_LX)
									{
										coinGenPos = new Vector3(PlayerHandler.leftPoint.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, genPointTransform.position.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_RX)
									{
										coinGenPos = new Vector3(PlayerHandler.rightPoint.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, genPointTransform.position.z);
									}
								}

								// The coin goes one spacing from lastCoinPos toward lower z,
								// unless the generation point is exactly one spacing away, in
								// which case the generation point's own z is kept.
								if (!(Mathf.Abs(genPointTransform.position.z - lastCoinPos.z) == DEFAULT_DIST_BTW_COINS))
								{
									coinGenPos.z = lastCoinPos.z - DEFAULT_DIST_BTW_COINS;
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_DOWN))
							{
								coinGenDir = new Vector3(0f, 180.0f, 0f);

								zombieGenDir = new Vector3(0f, 0f, -1.0f);

								if (coinsGenMode == COINS_MODE_CENTER)
								{
									coinGenPos = new Vector3(PlayerHandler.centerPoint.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_LEFT)
								{
									coinGenPos = new Vector3(PlayerHandler.leftPoint.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_RIGHT)
								{
									coinGenPos = new Vector3(PlayerHandler.rightPoint.x, bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_CENTER_LX)
								{
									coinGenPos = new Vector3(PlayerHandler.centerPoint.x - (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if (coinsGenMode == COINS_MODE_CENTER_RX)
								{
									coinGenPos = new Vector3(PlayerHandler.centerPoint.x + (PlayerHandler.LANE_HALF_WIDTH * 0.5f), bonusCoin01Prefab.position.y + currentYGenPos, genPointTransform.position.z);
								}
								else if ((((coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))))
								{
									sinAcc += Mathf.PI * yMoveDampCoinWave;

									if (!(sinAcc <= Mathf.PI))
									{
										sinAcc = Mathf.PI;
									}

									if (coinsGenMode == COINS_MODE_WAVE_CT)
									{
										coinGenPos = new Vector3(PlayerHandler.centerPoint.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, genPointTransform.position.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_LX)
									{
										coinGenPos = new Vector3(PlayerHandler.leftPoint.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, genPointTransform.position.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_RX)
									{
										coinGenPos = new Vector3(PlayerHandler.rightPoint.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, genPointTransform.position.z);
									}
								}

								// Down mirrors up: coins step toward higher z.
								if (!(Mathf.Abs(genPointTransform.position.z - lastCoinPos.z) == DEFAULT_DIST_BTW_COINS))
								{
									coinGenPos.z = lastCoinPos.z + DEFAULT_DIST_BTW_COINS;
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_LEFT))
							{
								coinGenDir = new Vector3(0f, 270.0f, 0f);

								zombieGenDir = new Vector3(-1.0f, 0f, 0f);

								if (coinsGenMode == COINS_MODE_CENTER)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
								}
								else if (coinsGenMode == COINS_MODE_LEFT)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
								}
								else if (coinsGenMode == COINS_MODE_RIGHT)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
								}
								else if (coinsGenMode == COINS_MODE_CENTER_LX)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if (coinsGenMode == COINS_MODE_CENTER_RX)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if ((((coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))))
								{
									sinAcc += Mathf.PI * yMoveDampCoinWave;

									if (!(sinAcc <= Mathf.PI))
									{
										sinAcc = Mathf.PI;
									}

									if (coinsGenMode == COINS_MODE_WAVE_CT)
									{
										coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, PlayerHandler.centerPoint.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_LX)
									{
										coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, PlayerHandler.leftPoint.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_RX)
									{
										coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, PlayerHandler.rightPoint.z);
									}
								}
								
								// Left steps toward higher x; right, below, steps toward lower x.
								if (!(Mathf.Abs(genPointTransform.position.x - lastCoinPos.x) == DEFAULT_DIST_BTW_COINS))
								{
									coinGenPos.x = lastCoinPos.x + DEFAULT_DIST_BTW_COINS;
								}
							}
							else if ((PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT))
							{
								coinGenDir = new Vector3(0f, 90.0f, 0f);

								zombieGenDir = new Vector3(1.0f, 0f, 0f);

								if (coinsGenMode == COINS_MODE_CENTER)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z);
								}
								else if (coinsGenMode == COINS_MODE_LEFT)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.leftPoint.z);
								}
								else if (coinsGenMode == COINS_MODE_RIGHT)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.rightPoint.z);
								}
								else if (coinsGenMode == COINS_MODE_CENTER_LX)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z - (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if (coinsGenMode == COINS_MODE_CENTER_RX)
								{
									coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos, PlayerHandler.centerPoint.z + (PlayerHandler.LANE_HALF_WIDTH * 0.5f));
								}
								else if ((((coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX))))
								{
									sinAcc += Mathf.PI * yMoveDampCoinWave;

									if (!(sinAcc <= Mathf.PI))
									{
										sinAcc = Mathf.PI;
									}

									if (coinsGenMode == COINS_MODE_WAVE_CT)
									{
										coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, PlayerHandler.centerPoint.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_LX)
									{
										coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, PlayerHandler.leftPoint.z);
									}
									else if (coinsGenMode == COINS_MODE_WAVE_RX)
									{
										coinGenPos = new Vector3(genPointTransform.position.x, bonusCoin01Prefab.position.y + currentYGenPos + (Mathf.Sin(sinAcc) * PlayerHandler.PLAYER_BASE_MAX_Y) + yMoveDampCoin, PlayerHandler.rightPoint.z);
									}
								}

								if (!(Mathf.Abs(genPointTransform.position.x - lastCoinPos.x) == DEFAULT_DIST_BTW_COINS))
								{
									coinGenPos.x = lastCoinPos.x - DEFAULT_DIST_BTW_COINS;
								}
							}

							// Coins avoid colliders on the enemy, star and magnet layers, but not
							// on the BONUS_COIN layer.
							int layerMaskToCheck = 1 << (StageHandler.ENEMY_01 & 31) |
										1 << (StageHandler.BONUS_STAR & 31) | 
										1 << (StageHandler.BONUS_MAGNET & 31);

							bool coinGenSucess = true;

							// Multiplying by -8 turns the one-unit probe into eight units along
							// the direction the line grows, lowered by 0.25, so the first coin of
							// a wave checks the stretch the arc will cover.
							if (waveModeStarted)
							{
								zombieGenDir *= -8;
								zombieGenDir.y -= 0.25f;
							}

							// A hit ends the pass and pulls lastCoinPos back to the last element.
							if ((UnityEngine.Physics.CheckCapsule(coinGenPos, coinGenPos + zombieGenDir, 1.4f, layerMaskToCheck)))
							{
								coinGenSucess = false;

								// A wave blocked at its first coin is cut short by forcing sinAcc
								// to pi, so the next pass switches straight to a non-wave mode.
								if (waveModeStarted)
								{
									if (coinsGenMode == COINS_MODE_WAVE_CT || coinsGenMode == COINS_MODE_WAVE_LX || coinsGenMode == COINS_MODE_WAVE_RX)
									{
										sinAcc = Mathf.PI;
									}
								}
							}

							// Cleared after the first capsule test, so only a wave's first coin
							// gets the long test.
							waveModeStarted = false;
							zombieRand = UnityEngine.Random.Range(1, 101);

							// The coin kind is drawn for each coin from a table keyed by
							// LoopHandler.coinsLevel 1 to 6; for example, at level 3 a roll of 80
							// takes the second kind and 95 the third. Higher levels shift weight
							// toward the later pools.
							if (LoopHandler.coinsLevel == 1)
							{
								bonusGenArr = bonusCoin01List;
							}
							else if (LoopHandler.coinsLevel == 2)
							{
								if (zombieRand <= 90)
								{
									bonusGenArr = bonusCoin01List;
								}
								else
								{
									bonusGenArr = bonusCoin02List;
								}
							}
							else if (LoopHandler.coinsLevel == 3)
							{
								if (zombieRand <= 75)
								{
									bonusGenArr = bonusCoin01List;
								}
								else if (zombieRand <= 90)
								{
									bonusGenArr = bonusCoin02List;
								}
								else
								{
									bonusGenArr = bonusCoin03List;
								}
							}
							else if (LoopHandler.coinsLevel == 4)
							{
								if (zombieRand <= 70)
								{
									bonusGenArr = bonusCoin01List;
								}
								else if (zombieRand <= 85)
								{
									bonusGenArr = bonusCoin02List;
								}
								else if (zombieRand <= 95)
								{
									bonusGenArr = bonusCoin03List;
								}
								else
								{
									bonusGenArr = bonusCoin04List;
								}
							}
							else if (LoopHandler.coinsLevel == 5)
							{
								if (zombieRand <= 50)
								{
									bonusGenArr = bonusCoin01List;
								}
								else if (zombieRand <= 70)
								{
									bonusGenArr = bonusCoin02List;
								}
								else if (zombieRand <= 85)
								{
									bonusGenArr = bonusCoin03List;
								}
								else if (zombieRand <= 95)
								{
									bonusGenArr = bonusCoin04List;
								}
								else
								{
									bonusGenArr = bonusCoin05List;
								}
							}
							else if (LoopHandler.coinsLevel == 6)
							{
								if (zombieRand <= 40)
								{
									bonusGenArr = bonusCoin01List;
								}
								else if (zombieRand <= 70)
								{
									bonusGenArr = bonusCoin02List;
								}
								else if (zombieRand <= 85)
								{
									bonusGenArr = bonusCoin03List;
								}
								else if (zombieRand <= 95)
								{
									bonusGenArr = bonusCoin04List;
								}
								else
								{
									bonusGenArr = bonusCoin05List;
								}
							}

							if (coinGenSucess)
							{
								bool canGenCoin = false;

								// The first free coin of the chosen kind is initialised with the
								// position and the direction vector chosen above.
								foreach ( BonusHandler bonusForTransform in bonusGenArr )
								{
									if ( bonusForTransform.isFree )
									{
										bonusForTransform.InitElement( coinGenPos, coinGenDir );
										lastCoinPos = coinGenPos;
										++coinsGenCount;
										canGenCoin = true;
										startAreaTest = true;
										lastGeneratedElementType = COIN_TYPE;
										lastGeneratedElementPos = lastCoinPos;
										break;
									}
								}

								// When the pool has no free coin, the line still advances one
								// spacing and counts the coin, leaving a gap, and the loop breaks;
								// coinsGenContinous stays true, so the next frame carries on from
								// there.
								if (!canGenCoin)
								{
									lastCoinPos = coinGenPos;
									++coinsGenCount;
									startAreaTest = true;
									lastGeneratedElementType = COIN_TYPE;
									lastGeneratedElementPos = lastCoinPos;
									break;
								}
							}
							else
							{
								// A blocked spot drops the line's reference back to the last
								// element of any kind and stops this pass.
								lastCoinPos = lastGeneratedElementPos;
								coinsGenContinous = false;
							}
						}
					}
				}
				else
				{
					// The run has ended. A fresh random mode is picked, and the end point is
					// stored in lastCoinsGenerationPos so the next run waits 125 units. Setting
					// firstCoinPos to the same point brings the run length back to 0.
					sinAcc = 0;
					coinsGenCount = 0;
					startCoinsGen = false;
					coinsGenContinous = true;
					coinsGenMode = UnityEngine.Random.Range(0, 8);

					if (((coinsGenMode == COINS_MODE_WAVE_CT) ||
						(coinsGenMode == COINS_MODE_WAVE_LX) || (coinsGenMode == COINS_MODE_WAVE_RX)))
					{
						waveModeStarted = true;
					}

					lastCoinsGenerationPos = lastCoinPos;
					firstCoinPos = lastCoinPos;
					DEFAULT_DIST_BTW_COINS = 4f;
				}
			}
		}
	}

	/// <summary>
	/// Stops generation and returns the fields to their construction values, except that the pools
	/// and the generation point become null. Init and SetGenPoint must be called again before
	/// anything spawns. The pooled clones themselves are not destroyed here.
	/// </summary>
	public virtual void Clear()
	{
		enabled = false;
		genPointTransform = null;
		generationEnabled = false;
		currentYGenPos = 0;
		// 0 equals COIN_TYPE, so the next coin run is let through without waiting for the general
		// gap.
		lastGeneratedElementType = 0;
		lastGeneratedElementPos = DEFAULT_POINT;
		zombieMaleList = null;
		zombieFemaleList = null;
		vehicleCarList = null;
		vehicleVanList = null;
		barrelStaticList = null;
		barrelDynamicList = null;
		barrelExpList = null;
		barrierLowList = null;
		barrierHighList = null;
		bonusCoin01List = null;
		bonusCoin02List = null;
		bonusCoin03List = null;
		bonusCoin04List = null;
		bonusCoin05List = null;
		bonusStarList = null;
		bonusMagnetList = null;
		lastZombiePos = DEFAULT_POINT;
		lastObstaclePos = DEFAULT_POINT;
		lastObstacleDynPos = DEFAULT_POINT;
		sinAcc = 0;
		coinsGenCount = 0;
		startCoinsGen = false;
		coinsGenContinous = true;
		coinsGenMode = COINS_MODE_CENTER;
		waveModeStarted = false;
		firstCoinPos = DEFAULT_POINT;
		lastCoinPos = DEFAULT_POINT;
		lastStarPos = DEFAULT_POINT;
		lastMagnetPos = DEFAULT_POINT;
		lastCoinsGenerationPos = DEFAULT_POINT;
		DEFAULT_DIST_BTW_COINS = 4f;
	}

	/// <summary>
	/// Starting values for a new component: every stored position is DEFAULT_POINT and the coin
	/// state is CENTER with the loop flag set, the same values Clear restores.
	/// </summary>
	public ElementsGenerator()
	{
		lastGeneratedElementPos = DEFAULT_POINT;
		lastZombiePos = DEFAULT_POINT;
		lastObstaclePos = DEFAULT_POINT;
		lastObstacleDynPos = DEFAULT_POINT;
		coinsGenContinous = true;
		coinsGenMode = COINS_MODE_CENTER;
		firstCoinPos = DEFAULT_POINT;
		lastCoinPos = DEFAULT_POINT;
		lastStarPos = DEFAULT_POINT;
		lastMagnetPos = DEFAULT_POINT;
		lastCoinsGenerationPos = DEFAULT_POINT;
	}
}
