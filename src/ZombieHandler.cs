/*
 * Drives one pooled zombie. InitElement takes a free instance, places it and turns it to match
 * PlayerHandler.currentDir, and FreeElement returns it to the pool by stopping its audio and
 * deactivating it. Update walks it forward while slowing it to walking pace, or speeds it into a
 * run once it has entered a B_UP trigger, and freezes animation and audio while the game is
 * paused. OnTriggerEnter reacts to contact: weapon, explosion or invincibility layers kill it,
 * spawn a ragdoll and add score, and touching the player starts a grasp that can raise the
 * game-over flag when the grasp animation ends.
 */
using UnityEngine;

[System.Serializable]
public class ZombieHandler : MonoBehaviour {

  /// <summary>
  /// True while the instance sits in the pool; InitElement clears it and FreeElement sets it.
  /// </summary>
  public		bool		isFree;
  public		int			type;			// type refers to index in levelsCreatorScript array
  /// <summary>
  /// Holds one of BORN, LIVE, DEAD or GRASP; subState is NONE or RUN and only matters while LIVE.
  /// </summary>
  public		int			state;
  public		int			subState;

  public		float		currentSpeed;
  public		bool		isVisible;
  
  public		float		walkAnimationSpeed;		// this value is different for each model
  
  /// <summary>
  /// With no initializer BORN is 0, which keeps it apart from NONE and the other state values.
  /// </summary>
  public static		int			BORN;		// in BORN state is included the time spent to appear on the pavement

  public static		int			NONE = -1;
  public static		int			LIVE = 1;
  public static		int			DEAD = 2;
  public static		int			RUN = 3;
  public static		int			GRASP = 4;

  /// <summary>
  /// currentSpeed is BASE_SPEED times acceleration, and acceleration stays between 0.2 and 1, so
  /// speed runs from 1 to 5 units per second.
  /// </summary>
  public static		float		BASE_SPEED = 5f;
  public static		float		MAX_Y_ROT = 100f;
  
  public static		float		DEATH_ROT_SPEED = 300f;

  public static		int			ZOMBIE_SCORE = 25;

  private		float		yRotAcc;
  private		float		acceleration;

  private		float		deathAcc;		// gravity like
  private		float		deathRotSpeed;

  private		float		graspTimer;
  /// <summary>
  /// Starts at 0, is set to -1 after each moan roll, and climbs back to 0 with elapsed time, so a
  /// roll happens about once a second while walking.
  /// </summary>
  private		float		moanSFXTimer;

  private		Vector3		rotVec;
 
  public		Transform	objectTransform;  
  public		Transform	ragdollPrefab;
  private		Transform	ragdollTransform;

  public		AudioClip	zombieMoan01AClip; 
  public		AudioClip	zombieMoan02aAClip;
  public		AudioClip	zombieMoan02bAClip;
  public		AudioClip	zombieMoan02cAClip;
  public		AudioClip	zombieMoan03AClip;
  public		AudioClip	zombieMoan04AClip;
  public		AudioClip	zombieMoan05AClip;

  /// <summary>
  /// Sets the pooled defaults before Start calls FreeElement.
  /// </summary>
  public							ZombieHandler() {
    isFree				= true;
    type				= NONE;
    state				= NONE;
    subState			= NONE;

    acceleration		= 1;
    deathAcc			= 1;
    deathRotSpeed		= DEATH_ROT_SPEED;

    rotVec				= new Vector3(0, 180, 0);
  }

  public virtual void		LoadInGameAssets() {}

  public virtual void		UnloadInGameAssets() {}

  public virtual void		FreeElement() {
    isFree			= true;
    isVisible			= false;
	
    audio.Stop();
    audio.clip			= null;
	
    gameObject.SetActive(false);
  }

  /// <summary>
  /// Reuses this instance: it starts in BORN at walking speed 1 (0.2 times 5) and faces the
  /// player's current direction.
  /// </summary>
  public virtual void		InitElement(Vector3 pos) {
    isFree			= false;

    state			= BORN;
    subState		= NONE;
    objectTransform.position = pos;

    // Only the yaw is used; the player's direction picks 0, -180, 90 or -90 degrees.
    rotVec.x = rotVec.z = 0;
    if (PlayerHandler.currentDir == PlayerHandler.DIR_UP)			rotVec.y =    0;
    else if (PlayerHandler.currentDir == PlayerHandler.DIR_DOWN)	rotVec.y = -180;
    else if (PlayerHandler.currentDir == PlayerHandler.DIR_RIGHT)	rotVec.y =   90;
    else if (PlayerHandler.currentDir == PlayerHandler.DIR_LEFT)	rotVec.y =  -90;
    objectTransform.localEulerAngles = rotVec;

    yRotAcc			= 0;
    acceleration	= 0.2f;
    currentSpeed	= BASE_SPEED * acceleration;

    deathAcc		= 1;
    deathRotSpeed	= DEATH_ROT_SPEED;

    graspTimer		= 0;
    moanSFXTimer	= 0;

    gameObject.SetActive(true);
  }

  public virtual void		Start() {  
    // Models whose walk speed is 1.5 or more move their parent transform; slower ones move their
    // own.
    objectTransform = (!(walkAnimationSpeed < 1.5f)) ? transform.parent : transform;
    
	animation["Walk"].speed = walkAnimationSpeed;
		
    LoadInGameAssets();
    // Each instance starts parked in the pool until InitElement is called.
    FreeElement();
  }
	
  public virtual void			Update() {
    float deltaTime = Time.deltaTime;

    if (LoopHandler.gameInPause) {
      // Muting marks the clip as paused by the game, so the resume branch below can tell it apart
      // from a clip that simply finished.
      if (audio != null && audio.clip != null && audio.isPlaying == true) {
        audio.Pause();
        audio.mute = true;
      }

	  // Zero speeds freeze the animations; a Run speed below 1 later shows that a pause happened.
	  animation["Walk"].speed = 0;
	  animation["Run"].speed = 0;
	} else {
      if (audio != null && audio.clip != null && audio.isPlaying == false && audio.mute == true) {
        audio.Play();
        audio.mute = false;
      }
	  
      if (animation["Run"].speed < 1) {
        animation["Walk"].speed = walkAnimationSpeed;
		animation["Run"].speed = 1;
      }

      // Caps a step at 1/16 s, so a long frame moves a zombie at most 5 × 0.0625 = 0.3125 units.
      if (deltaTime > 0.0625f) deltaTime = 0.0625f;

      if (state == BORN) {
        // BORN lasts a single frame.
        state = LIVE;
      } else if (state == LIVE) {
        if (subState == NONE) {
          if (!animation.IsPlaying("Walk")) animation.CrossFade("Walk", 0.5f);

          if (acceleration > 0.2f)  {
            // Speed falls 5 units per second each second, so a zombie starting at full speed
            // reaches walking pace 1 in 0.8 s.
            acceleration = Mathf.Clamp(acceleration - deltaTime, 0.2f, 1);		// 1 second
            currentSpeed = BASE_SPEED * acceleration;
          }
        
          objectTransform.position = objectTransform.position + objectTransform.forward * currentSpeed * deltaTime;
         
          moanSFXTimer += deltaTime;

          if (moanSFXTimer >= 0) {
            moanSFXTimer = -1;
            
            // One chance in 15 per roll, and only while no clip is loaded; the chosen clip stays
            // loaded until FreeElement, so one walking moan per spawn at most.
            if (LoopHandler.enableSound != 0 && audio != null && audio.clip == null && Random.Range(0, 15) == 0) {
              int idx = Random.Range(0, 4);
              if (idx == 0) audio.clip = zombieMoan01AClip; else if (idx == 1) audio.clip = zombieMoan03AClip; else if (idx == 2) audio.clip = zombieMoan04AClip; else if (idx == 3) audio.clip = zombieMoan05AClip;

              audio.loop = false;
              audio.Play();
            }
          }
        } else if (subState == RUN) {
          if (!animation.IsPlaying("Run")) animation.CrossFade("Run", 0.5f);

          if (acceleration < 1)  {
            // Run speed rises from 1 to 5 units per second over 0.8 s and then stays at 5.
            acceleration = Mathf.Clamp(acceleration + deltaTime, 0.2f, 1);		// 1 second
            currentSpeed = BASE_SPEED * acceleration;
          }
        
          objectTransform.position = objectTransform.position + objectTransform.forward * currentSpeed * deltaTime;
        }
      } else if (state == DEAD) {
        return;		// stop updating this object
      } else if (state == GRASP) {
        // Checked every frame once the grasp clip has stopped, not only once.
        if (!animation.IsPlaying("Grasp")) {		// STATE EXIT: GRASP
          if (!PlayerHandler.enableLifeUp  && PlayerHandler.state == PlayerHandler.DEAD) {
            LoopHandler.needGameOverState = true;
          }
        }
      }
    }
  }

  public virtual void		OnDestroy() {
    // The ragdoll is a separate object, so it is destroyed here along with this one.
    if (ragdollTransform != null) Destroy(ragdollTransform.gameObject);

    UnloadInGameAssets();
  }

  public virtual void		OnTriggerEnter(Collider other) {
    // BORN and DEAD zombies ignore triggers.
    if ((state == LIVE || state == GRASP)) {
      int layer = other.gameObject.layer;

      // The moan below plays only if no clip is loaded yet; a roll of 3 starts the run with no
      // sound.
      if (layer == StageHandler.B_UP && state != GRASP) {		// a skate has to fullstop to trigger B_UP
        subState = RUN;
		
        if (LoopHandler.enableSound != 0) {  
          if (audio != null && audio.clip == null) {
			  int idx = Random.Range(0, 4);

			  if (audio.isPlaying == true && idx != 3) audio.Stop();

			  if (idx == 0) audio.clip = zombieMoan02aAClip; else if (idx == 1) audio.clip = zombieMoan02bAClip; else if (idx == 2) audio.clip = zombieMoan02cAClip;
          
              if (idx != 3) {
				audio.loop = false;
				audio.Play();
              }
          }
        }
      } else if (layer == StageHandler.WEAPON) {
        state = DEAD;

        // The ragdoll takes the zombie's exact pose and parent, and the zombie itself is then
        // hidden.
        ragdollTransform		= (Transform) Instantiate(ragdollPrefab, objectTransform.position, objectTransform.rotation);
        ragdollTransform.parent = objectTransform.parent;

        gameObject.SetActive(false);
		
        // A shotgun kill only raises a flag; a chainsaw kill spends one chainsaw and one shot when
        // both counts are above zero.
        if (PlayerHandler.shotgunEnabled) {
          PlayerHandler.zombieKilled = true;
        } else if (PlayerHandler.chainsawEnabled && LoopHandler.chainsawCount > 0 && PlayerHandler.currentSessionShots > 0) {
			LoopHandler.chainsawCount--;
			PlayerHandler.currentSessionShots--;
        }

        ScoreHandler.ComputeScore(ZOMBIE_SCORE, false, Vector3.zero);
        ScoreHandler.enemiesKilledCount++;

		if (PlayerHandler.chainsawEnabled) LoopHandler.needZombieScoreText		= true;
		if (PlayerHandler.shotgunEnabled) AudioManager.PlaySoundFX(AudioManager.WPN_SHOTGUN);
		AudioManager.PlaySoundFX(AudioManager.ZOMBIE_SMASH);
		AudioManager.PlaySoundFX(AudioManager.ZOMBIE_HIT);
      } else if (layer == StageHandler.EXPLOSION || layer == StageHandler.INVINCIBILITY_FIELD) {
        // The same kill path without weapon bookkeeping, with its own score-text flag.
        state = DEAD;
		
        ragdollTransform		= (Transform) Instantiate(ragdollPrefab, objectTransform.position, objectTransform.rotation);
        ragdollTransform.parent = objectTransform.parent;

        gameObject.SetActive(false);

        ScoreHandler.ComputeScore(ZOMBIE_SCORE, false, Vector3.zero);
        ScoreHandler.enemiesKilledCount++;

		LoopHandler.needZombieScoreNoShootText	= true;
		AudioManager.PlaySoundFX(AudioManager.ZOMBIE_SMASH);
		AudioManager.PlaySoundFX(AudioManager.ZOMBIE_HIT);
      } else if (layer == StageHandler.PLAYER && state != GRASP) {
        // Touching the player only starts a grasp; game over is decided in Update once the grasp
        // animation ends.
        state = GRASP;

        if (!animation.IsPlaying("Grasp")) animation.CrossFade("Grasp", 0.1f);

		AudioManager.PlaySoundFX(AudioManager.ZOMBIE_GRASP);
      }
    }
  }
}
