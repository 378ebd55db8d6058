/*
 * Drives one pooled pickup (coin, star or magnet). InitElement places and activates it, Update
 * moves it from BORN through LIVE to DEAD, and FreeElement hides its parent and marks it free for
 * reuse. A BORN element becomes LIVE on its first unpaused Update, and only a LIVE element reacts
 * to triggers. Touching the player layer scores the pickup and sets DEAD, so the next Update frees
 * it. Entering a magnet field instead makes a coin home in on that field's transform. Scores, coin
 * counts, magnet flags and sounds go to static members of ScoreHandler, PlayerHandler and
 * AudioManager.
 */
using UnityEngine;
using Boo.Lang.Runtime;

[System.Serializable()]
public class BonusHandler : MonoBehaviour
{
	public static int NONE = -1;
	public static int LIVE = 1;
	public static int DEAD = 2;
	public static int BORN = 0;
	public static int REACH_PLAYER = 3;
	public static int TYPE_COIN = 0;
	public static int TYPE_STAR = 1;
	public static int TYPE_MAGNET = 2;
	public static int COIN_SCORE = 1;
	public static int STAR_SCORE = 50;
	public static int MAGNET_SCORE = 1;
	/// <summary>
	/// True while the element is pooled and hidden; InitElement clears it and FreeElement sets it
	/// again.
	/// </summary>
	public bool isFree = true;
	public int bonusType = NONE;
	public int state = NONE;
	private int subState = NONE;
	private bool isVisible = false;
	/// <summary>
	/// Homing speed factor for a coin pulled by a magnet; InitElement resets it to 0.
	/// </summary>
	private float acc = 0f;
	private Vector3 upVec = new Vector3(0f,4f,0f);
	private Vector3 dirVec = Vector3.zero;
	private float angleRot = 0f;
	private Transform objectTransform;
	private Renderer objectRenderer;
	private Transform magnetTransform;
	public Transform shadowTransform;
	
	public virtual void LoadInGameAssets ()
	{
	}

	public virtual void UnloadInGameAssets ()
	{
	}

	/// <summary>
	/// Deactivates the parent object rather than this one, so everything under that parent is
	/// hidden together; clearing isVisible means OnBecameInvisible frees it again only after a new
	/// OnBecameVisible.
	/// </summary>
	public virtual void FreeElement ()
	{
		isFree = true;
		isVisible = false;
		objectTransform.parent.gameObject.SetActive(false);
	}

	public virtual void InitElement ( Vector3 pos , Vector3 rot )
	{
		isFree = false;
		state = BORN;
		subState = NONE;
		objectTransform.parent.position = pos;
		objectTransform.localEulerAngles = rot;
		objectTransform.localScale = new Vector3(1f,1f,1f);
		float yPos;
		Vector3 pPos;
		// The shadow is set 0.01 above the generator's current height, whatever the pickup's own y
		// is.
		yPos = ElementsGenerator.currentYGenPos + 0.01f;
		pPos = shadowTransform.position;
		pPos.y = yPos;
		shadowTransform.position = pPos;
		acc = 0;
		objectTransform.parent.gameObject.SetActive (true);
	}

	public virtual void Start ()
	{
		objectTransform = transform;
		objectRenderer = renderer;
		LoadInGameAssets ();
		// Every element starts pooled and hidden until InitElement is called.
		FreeElement ();
	}

	public virtual void Update ()
	{
		if ( LoopHandler.gameInPause ) {
			return;
		}
		float dt = Time.deltaTime;
		// Caps the step at 1/16 s, so a long frame cannot make rotation or homing jump far.
		if ( dt > 0.0625f ) {
			dt = 0.0625f;
		}
		if ( state == BORN ) {
			state = LIVE;
		} else if ( state == LIVE ) {
			if ( bonusType == TYPE_COIN ) {
				objectTransform.Rotate(0f,dt*400f,0f);
			} else {
				objectTransform.Rotate(0f,0f,dt*200f);
			}
			if ( bonusType == TYPE_STAR || bonusType == TYPE_MAGNET ) {
				angleRot += dt;
				float scale;
				// sin swings between -0.5 and 0.5, so x and y scale would range from 0.5 to 1.5;
				// the lower half is clamped to 1 and z stays 1.
				scale = Mathf.Sin(angleRot*12f) * 0.5f;
				objectTransform.localScale = new Vector3(1f,1f,1f) + new Vector3(scale,scale,0f);
				if ( objectTransform.localScale.x < 1f ) {
					objectTransform.localScale = new Vector3(1f,1f,1f);
				}
			}
			if ( bonusType == TYPE_COIN ) {
				if ( subState == REACH_PLAYER ) {
					if ( magnetTransform != null && magnetTransform.gameObject.activeSelf ) {
						dirVec.x = magnetTransform.position.x - objectTransform.position.x;
						dirVec.y = magnetTransform.position.y - objectTransform.position.y;
						dirVec.z = magnetTransform.position.z - objectTransform.position.z;
						dirVec.Normalize();
						// Pull speed ramps up by 5 per second to a cap of 10; for example, after
						// 0.5 s acc is 2.5, so the coin moves toward the magnet at 2.5 times the
						// player's current speed.
						acc = Mathf.Clamp(acc + dt*5f,0f,10f);
						Vector3 pPos = objectTransform.parent.position;
						pPos.x += dirVec.x * dt * acc * PlayerHandler.currentSpeed;
						pPos.y += dirVec.y * dt * acc * PlayerHandler.currentSpeed;
						pPos.z += dirVec.z * dt * acc * PlayerHandler.currentSpeed;
						objectTransform.parent.position = pPos;
					} else {
						// If the magnet is gone or inactive, the coin stops homing and stays where
						// it is.
						subState = NONE;
					}
				}
			}
		} else if ( state == DEAD ) {
			FreeElement ();
		}
	}

	public virtual void OnBecameVisible ()
	{
		if ( !isVisible ) {
			isVisible = true;
		}
	}

	/// <summary>
	/// Frees only after the element has been seen once, so pickups spawned off-screen are kept
	/// until they come into view and then leave it.
	/// </summary>
	public virtual void OnBecameInvisible ()
	{
		if ( isVisible ) {
			FreeElement ();
		}
	}

	public virtual void OnDestroy ()
	{
		UnloadInGameAssets ();
	}

	public virtual void OnTriggerEnter ( Collider other  )
	{
		if ( state == LIVE ) {
			int otherLayer = other.gameObject.layer;
			if ( otherLayer == StageHandler.PLAYER ) {
				state = DEAD;
				if ( bonusType == TYPE_COIN ) {
					ScoreHandler.ComputeScore(COIN_SCORE,false,Vector3.zero);
					ScoreHandler.ShowCoins();
					// A coin's tag sets how many coins it counts for (1 to 5); a coin with none of
					// these tags still scores COIN_SCORE but adds nothing to the count.
					if (CompareTag(StageHandler.COIN_01)) {
						ScoreHandler.coinsCollectedCount++;
					} else if (CompareTag(StageHandler.COIN_02)) {
						ScoreHandler.coinsCollectedCount+=2;
					} else if (CompareTag(StageHandler.COIN_03)) {
						ScoreHandler.coinsCollectedCount+=3;
					} else if (CompareTag(StageHandler.COIN_04)) {
						ScoreHandler.coinsCollectedCount+=4;
					} else if (CompareTag(StageHandler.COIN_05)) {
						ScoreHandler.coinsCollectedCount+=5;
					}
					AudioManager.PlaySoundFX(AudioManager.BONUS_COIN);
				} else if ( bonusType == TYPE_STAR ) {
					ScoreHandler.ComputeScore(STAR_SCORE,false,Vector3.zero);
					ScoreHandler.ShowCoins();
					ScoreHandler.starsPickedCount++;
					// A star also counts as 50 coins.
					ScoreHandler.coinsCollectedCount+=50;
					AudioManager.PlaySoundFX(AudioManager.BONUS_STAR);
				} else if ( bonusType == TYPE_MAGNET ) {
					ScoreHandler.ComputeScore(MAGNET_SCORE,false,Vector3.zero);
					PlayerHandler.enableMagnet = true;
					// magnetTimer is zeroed even when a magnet is already enabled.
					PlayerHandler.magnetTimer = 0;
					AudioManager.PlaySoundFX(AudioManager.BONUS_MAGNET);
				}
			} else if ( otherLayer == StageHandler.MAGNET_FIELD ) {
				subState = REACH_PLAYER;
				magnetTransform = other.gameObject.transform;
			}
		}
	}

	public virtual void Main ()
	{
	}

}
