/*
 * Drives one reusable obstacle (car, barrel or barrier, chosen by type) from spawn to release.
 * InitElement places and orients it from PlayerHandler.currentDir, sets its speed and activates it
 * in state BORN. The next Update starts its sounds and switches it to LIVE, then moves cars and
 * the rolling barrel each frame until a hit makes it DEAD. OnTriggerEnter turns a LIVE element
 * into a physics body on contact, and leaving the camera view after being seen calls FreeElement
 * to reset and deactivate it.
 */
using UnityEngine;

[System.Serializable]
public class ElementHandler : MonoBehaviour {
	public bool isFree = true;
	public int type = ElementHandler.NONE;
	public int state = ElementHandler.NONE;
	public int subState = ElementHandler.NONE;
	[System.NonSerialized]
	public static int NONE = -1;
	[System.NonSerialized]
	public static int LIVE = 1;
	[System.NonSerialized]
	public static int DEAD = 2;
	[System.NonSerialized]
	public static int BORN;

	/// <summary>
	/// currentSpeed is BASE_SPEED times the type's acceleration times a random 0.8 to 1.4; a
	/// TYPE_CAR_1 at acceleration 5 gets 20 to 35 units per second.
	/// </summary>
	[System.NonSerialized]
	public static float BASE_SPEED = 5f;
	public float currentSpeed;
	[System.NonSerialized]
	public static float Y_ROT_SPEED = 100f;
	[System.NonSerialized]
	public static float MAX_Y_ROT = 30f;

	[System.NonSerialized]
	public static int TYPE_CAR_1 = 3;
	[System.NonSerialized]
	public static int TYPE_CAR_2 = 4;
	[System.NonSerialized]
	public static int TYPE_BARREL_STATIC = 5;
	[System.NonSerialized]
	public static int TYPE_BARREL_DYNAMIC = 6;
	[System.NonSerialized]
	public static int TYPE_BARREL_EXP = 7;
	[System.NonSerialized]
	public static int TYPE_BARRIER = 8;
	
	public bool isVisible = false;
	
	[System.NonSerialized]
	public static int GO_RIGHT = 9;
	[System.NonSerialized]
	public static int GO_LEFT = 10;
	
	/// <summary>
	/// GO_RIGHT or GO_LEFT for a swerving TYPE_CAR_2, flipped each time the car reaches a rotation
	/// limit.
	/// </summary>
	private int rotState = ElementHandler.NONE;
	/// <summary>
	/// Turn factor clamped to -1..1 and ramped at 8 per second, so a full reversal takes a quarter
	/// second.
	/// </summary>
	private float yRotAcc = 0;
	/// <summary>
	/// Only cars and the rolling barrel set this; other types keep the previous value, which is
	/// harmless because only those types move.
	/// </summary>
	private float acceleration = 1;
	private float rightRotLimit;
	private float leftRotLimit;
	private Vector3 rotVec = new Vector3(0, 180, 0);
	
	public Transform objectTransform;
	public Transform frontRightWheel;
	public Transform frontLeftWheel;
	public Transform backRightWheel;
	public Transform backLeftWheel;
	public Transform barrelParent;
	public Transform explosionFXPrefab;
	public GameObject shadowGO;
		
	public AudioClip vehicleEngineAClip;
	public AudioClip barrelRollingAClip;

	public void LoadInGameAssets () {
	}
	
	public void UnloadInGameAssets () {
	}
	
	/// <summary>
	/// Non-car types go back to kinematic, gravity-free triggers after a hit, and looping audio is
	/// stopped and cleared so the next BORN frame restarts the right clip.
	/// </summary>
	public void FreeElement () {
		isFree = true;
		isVisible = false;
		
		if (type != TYPE_CAR_1 && type != TYPE_CAR_2) {
			collider.isTrigger = true;
			gameObject.rigidbody.isKinematic = true;
			gameObject.rigidbody.useGravity = false;
		}
		
		if (type == TYPE_CAR_1 || type == TYPE_CAR_2 || type == TYPE_BARREL_DYNAMIC) {
			audio.Stop();
			audio.clip = null;
		}
		
		gameObject.SetActive(false);
		
		if (shadowGO != null && shadowGO.activeSelf) {
			shadowGO.SetActive(false);
		}
	}
	
	public void InitElement (Vector3 pos) {
		isFree = false;
		state = BORN;
		subState = ElementHandler.NONE;

		if (type != TYPE_BARREL_DYNAMIC) {
			objectTransform.position = pos;
		} else {
			barrelParent.position = pos;
			objectTransform.localPosition = Vector3.zero;
		}
		
		// Heading follows the player's direction: up 0, right 90, down 180, left 270; any other
		// value keeps y from the previous spawn.
		rotVec.x = rotVec.z = 0;
		if (PlayerHandler.currentDir == PlayerHandler.DIR_UP) {
			rotVec.y = 0;
		} else if (PlayerHandler.currentDir == PlayerHandler.DIR_DOWN) {
			rotVec.y = 180f;
		} else if (PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT) {
			rotVec.y = 90f;
		} else if (PlayerHandler.currentDir == PlayerHandler.DIR_LEFT) {
			rotVec.y = 270f;
		}
		
		if (shadowGO != null && !shadowGO.activeSelf) {
			shadowGO.SetActive(true);
		}
		
		if (type == TYPE_BARRIER) {
			rotVec.y += 180f;
			objectTransform.localEulerAngles = rotVec;
		} else if (type == TYPE_CAR_1) {
			objectTransform.localEulerAngles = rotVec;
			acceleration = 5f;
			objectTransform.position = objectTransform.position + new Vector3(0, 0.07f, 0);
		} else if (type == TYPE_CAR_2) {
			objectTransform.localEulerAngles = rotVec;
			acceleration = 2f;
			objectTransform.position = objectTransform.position + new Vector3(0, 0.07f, 0);
		
			// Limits are the heading plus and minus MAX_Y_ROT, e.g. 120 and 60 facing right;
			// facing up the left limit is 330, not -30, because localEulerAngles reports yaw in
			// 0..360.
			rightRotLimit = rotVec.y + ElementHandler.MAX_Y_ROT;
			if (PlayerHandler.currentDir != PlayerHandler.DIR_UP) {
				leftRotLimit = rotVec.y - ElementHandler.MAX_Y_ROT;
			} else {
				leftRotLimit = 360f - ElementHandler.MAX_Y_ROT;
			}
			
			// Integer Random.Range excludes its maximum, so this is 0 or 1, picking the first
			// swerve direction evenly.
			int randRotState = Random.Range(0, 2);
			if (randRotState == 0) {
				rotState = GO_RIGHT;
			} else {
				rotState = GO_LEFT;
			}
		} else if (type == TYPE_BARREL_DYNAMIC) {
			acceleration = 3f;
			rotVec.x = 0;
			// The parent carries the heading plus a 90 degree z roll; the child's rotation is
			// reset so Update's spin starts from zero.
			rotVec.z = 90f;
			barrelParent.localEulerAngles = rotVec;
			objectTransform.localEulerAngles = Vector3.zero;
			barrelParent.position = barrelParent.position + new Vector3(0, 0.56f, 0);
		} else if (type == TYPE_BARREL_STATIC || type == TYPE_BARREL_EXP) {
			objectTransform.localEulerAngles = rotVec;
			objectTransform.position = objectTransform.position + new Vector3(0, 0.82f, 0);
		}
		
		currentSpeed = ElementHandler.BASE_SPEED * acceleration * Random.Range(0.8f, 1.4f);
		yRotAcc = 0;
		
		gameObject.SetActive(true);
	}
	
	// Use this for initialization
	public void Start () {
		// Freeing at startup leaves the element inactive and marked free until InitElement
		// activates it.
		objectTransform = transform;
		LoadInGameAssets();
		FreeElement();
	}
	
	// Update is called once per frame
	public void Update () {
		// A playing clip is paused and muted; mute then marks it as paused here, so on resume only
		// such clips are restarted.
		if (LoopHandler.gameInPause) {
			if (audio != null) {
				if (audio.clip != null) {
					if (audio.isPlaying) {
						audio.Pause();
						audio.mute = true;
					}
				}
			}
		} else {
			if (audio != null) {
				if (audio.clip != null) {
					if (!audio.isPlaying) {
						if (audio.mute) {
							audio.Play();
							audio.mute = false;
						}
					}
				}
			}
			
			float deltaTime = Time.deltaTime;
			// Frames longer than 1/16 s are clamped, so a 0.2 s stall moves a car at speed 25 only
			// 1.5625 units instead of 5.
			if (deltaTime > 0.0625f) {
				deltaTime = 0.0625f;
			}
			
			// BORN lasts one frame: cars honk half the time, then the looping engine or rolling
			// clip starts if sound is on.
			if (state == ElementHandler.BORN) {
				if (type == TYPE_CAR_1 || type == TYPE_CAR_2) {
					if (Random.Range(0, 2) == 0) {
						AudioManager.PlaySoundFX(AudioManager.VEHICLE_HORN);
					}
				}
				
				if (type == TYPE_CAR_1 || type == TYPE_CAR_2) {
					if (LoopHandler.enableSound != 0) {
						if (audio != null) {
							// Comparing the clip avoids restarting one already playing;
							// FreeElement clears it, so each reuse starts it fresh.
							if (audio.clip != vehicleEngineAClip) {
								audio.clip = vehicleEngineAClip;
								audio.loop = true;
								audio.Play();
							}
						}
					}
				} else if (type == TYPE_BARREL_DYNAMIC) {
					if (LoopHandler.enableSound != 0) {
						if (audio != null) {
							if (audio.clip != barrelRollingAClip) {
								audio.clip = barrelRollingAClip;
								audio.loop = true;
								audio.Play();
							}
						}
					}
				}
				
				state = ElementHandler.LIVE;
			} else if (state == ElementHandler.LIVE) {
				float moveAdd = currentSpeed * deltaTime;
				
				if (type == TYPE_CAR_1 || type == TYPE_CAR_2) {
					if (type == TYPE_CAR_2) {
						// Yaw advances with last frame's yRotAcc before the factor is updated, at
						// up to Y_ROT_SPEED degrees per second.
						objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x, objectTransform.localEulerAngles.y + yRotAcc * ElementHandler.Y_ROT_SPEED * deltaTime, objectTransform.localEulerAngles.z);
						if (rotState == GO_RIGHT) {
							yRotAcc = Mathf.Clamp(yRotAcc + 8f * deltaTime, -1f, 1f);
							// The car keeps the limits of the direction it was spawned facing
							// (rotVec), even after the player turns.
							if (rotVec.y == 0) {
								// Facing up, the limits are 30 and 330; the 90 bound keeps yaws
								// such as 340, reached while swerving left, from counting as past
								// the right limit.
								if (objectTransform.localEulerAngles.y >= rightRotLimit && objectTransform.localEulerAngles.y <= 90f) {
									objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x, rightRotLimit, objectTransform.localEulerAngles.z);
									rotState = GO_LEFT;
								}
							} else {
								if (objectTransform.localEulerAngles.y >= rightRotLimit) {
									objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x, rightRotLimit, objectTransform.localEulerAngles.z);
									rotState = GO_LEFT;
								}
							}
						} else if (rotState == GO_LEFT) {
							yRotAcc = Mathf.Clamp(yRotAcc - 8f * deltaTime, -1f, 1f);
							if (rotVec.y == 0) {
								// Likewise the 270 bound keeps small yaws such as 10 from counting
								// as below the left limit of 330.
								if (objectTransform.localEulerAngles.y <= leftRotLimit && objectTransform.localEulerAngles.y >= 270f) {
									objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x, leftRotLimit, objectTransform.localEulerAngles.z);
									rotState = GO_RIGHT;
								}
							} else {
								if (objectTransform.localEulerAngles.y <= leftRotLimit) {
									objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x, leftRotLimit, objectTransform.localEulerAngles.z);
									rotState = GO_RIGHT;
								}
							}
						}
						
						// Roll and then pitch are zeroed so only yaw remains, and the front wheels
						// copy that rotation as their steering.
						objectTransform.localEulerAngles = new Vector3(objectTransform.localEulerAngles.x, objectTransform.localEulerAngles.y, 0);
						objectTransform.localEulerAngles = new Vector3(0, objectTransform.localEulerAngles.y, objectTransform.localEulerAngles.z);
						
						frontRightWheel.localEulerAngles = objectTransform.localEulerAngles;
						frontLeftWheel.localEulerAngles = objectTransform.localEulerAngles;
					}

					objectTransform.position += objectTransform.forward * moveAdd;
					
					float wheelMoveAngle = moveAdd * 50f;
					
					frontRightWheel.Rotate(-wheelMoveAngle, 0, 0);
					frontLeftWheel.Rotate(wheelMoveAngle, 0, 0);
					backRightWheel.Rotate(-wheelMoveAngle, 0, 0);
					backLeftWheel.Rotate(wheelMoveAngle, 0, 0);
				} else if (type == TYPE_BARREL_DYNAMIC) {
					barrelParent.position += barrelParent.forward * moveAdd;
					objectTransform.Rotate(0, -moveAdd * 40f, 0);
				}
				
				// A hit in OnTriggerEnter makes the collider solid and hands the element to
				// physics, so it goes DEAD and Update stops moving it.
				if (!collider.isTrigger) {
					state = DEAD;
				}
			}
		}
	}
	
	public void OnBecameVisible () {
		if (!isVisible) {
			isVisible = true;
		}
	}
	
	/// <summary>
	/// Only elements already seen are freed, so one spawned out of view is not released before it
	/// appears.
	/// </summary>
	public void OnBecameInvisible () {
		if (isVisible) {
			FreeElement();
		}
	}
	
	public void OnDestroy () {
		UnloadInGameAssets();
	}
	/// <summary>
	/// Only LIVE elements react: player contact pushes barrels unless invincibility is on, an
	/// invincibility field or explosion knocks barrels and barriers away, and a shotgun hit
	/// explodes the explosive barrel.
	/// </summary>
	public void OnTriggerEnter (Collider other) {
		if (state == ElementHandler.LIVE) {
			int otherLayer = other.gameObject.layer;
			
			if (otherLayer == StageHandler.PLAYER) {
				if (type == TYPE_BARREL_STATIC || type == TYPE_BARREL_EXP) {
					collider.isTrigger = false;
					gameObject.rigidbody.isKinematic = false;
					gameObject.rigidbody.useGravity = true;
					shadowGO.SetActive(false);
					
					float torqueFactor = Random.Range(-1f, 1f);
					int plusOrMinus = Random.Range(0, 2);
					if (!PlayerHandler.enableInvincibility) {
						rigidbody.AddForce(other.gameObject.transform.forward * 500f);
						rigidbody.AddTorque(Vector3.up * 100f * torqueFactor);
					}
				} else if (type == TYPE_BARREL_DYNAMIC) {
					collider.isTrigger = false;
					gameObject.rigidbody.isKinematic = false;
					gameObject.rigidbody.useGravity = true;
					shadowGO.SetActive(false);
					
					float torqueFactor = Random.Range(-1f, 1f);
					int plusOrMinus = Random.Range(0, 2);
					if (!PlayerHandler.enableInvincibility) {					
						rigidbody.AddForce(other.gameObject.transform.forward * 300f);
						rigidbody.AddTorque(Vector3.up * 100f * torqueFactor);
					}
				}
			} else if (otherLayer == StageHandler.INVINCIBILITY_FIELD || otherLayer == StageHandler.EXPLOSION) {
				if (type == TYPE_BARREL_STATIC || type == TYPE_BARREL_EXP) {
					collider.isTrigger = false;
					gameObject.rigidbody.isKinematic = false;
					gameObject.rigidbody.useGravity = true;
					shadowGO.SetActive(false);
					
					float torqueFactor = Random.Range(-1f, 1f);
					int plusOrMinus = Random.Range(0, 2);
					// Turns 0 or 1 into -1 or +1, so the sideways part of the impulse (10
					// sideways, 20 forward) goes left or right at random.
					if (plusOrMinus == 0) {
						plusOrMinus = -1;
					}
					
					rigidbody.AddForce(other.gameObject.transform.right * plusOrMinus * 10f + other.gameObject.transform.forward * 20f, ForceMode.Impulse);
					rigidbody.AddTorque(Vector3.up * 500f * torqueFactor);
				} else if (type == TYPE_BARREL_DYNAMIC) {
					collider.isTrigger = false;
					gameObject.rigidbody.isKinematic = false;
					gameObject.rigidbody.useGravity = true;
					shadowGO.SetActive(false);
					
					float torqueFactor = Random.Range(-1f, 1f);
					int plusOrMinus = Random.Range(0, 2);
					if (plusOrMinus == 0) {
						plusOrMinus = -1;
					}
					
					rigidbody.AddForce(other.gameObject.transform.right * plusOrMinus * 10f + other.gameObject.transform.forward * 20f, ForceMode.Impulse);
					rigidbody.AddTorque(Vector3.up * 500f * torqueFactor);
				} else if (type == TYPE_BARRIER) {
					collider.isTrigger = false;
					gameObject.rigidbody.isKinematic = false;
					gameObject.rigidbody.useGravity = true;
					shadowGO.SetActive(false);

					float torqueFactor = Random.Range(-1f, 1f);
					int plusOrMinus = Random.Range(0, 2);
					if (plusOrMinus == 0) {
						plusOrMinus = -1;
					}
					
					// Barriers are pushed forward and tipped about the x axis instead of spun
					// about y.
					rigidbody.AddForce(other.gameObject.transform.forward * 30f, ForceMode.Impulse);
					rigidbody.AddTorque(Vector3.right * 500f * torqueFactor);
				}
				
				// Cars match none of the branches above, so they get neither a push nor the crash
				// sound.
				if (type != TYPE_CAR_1 && type != TYPE_CAR_2) {
					AudioManager.PlaySoundFX(AudioManager.PLAYER_CRASH);
				}
			} else if (otherLayer == StageHandler.WEAPON) {
				if (PlayerHandler.shotgunEnabled) {
					if (type == TYPE_BARREL_EXP) {
						PlayerHandler.zombieKilled = true;
						Transform newExplosion = (Transform) Instantiate(explosionFXPrefab, objectTransform.position, explosionFXPrefab.rotation);
						// Parenting the explosion to the barrel's parent keeps it active once the
						// barrel itself is deactivated.
						newExplosion.parent = objectTransform.parent;
						gameObject.SetActive(false);
					
						AudioManager.PlaySoundFX(AudioManager.WPN_SHOTGUN);
						AudioManager.PlaySoundFX(AudioManager.BARREL_EXPLOSION);
					}
				}
			}
		}
	}
}
