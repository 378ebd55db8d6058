/*
 * Drives the runner of an endless-running game frame by frame. It reads arrow keys or a one-finger
 * swipe and queues the result in two two-slot buffers, one lateral and one vertical; Update then
 * consumes slot 0 of each to change lane, jump or slide while pushing the runner, and the camera
 * trailing it, forward along one world axis. Crossing triggers come in pairs: the first picks a
 * new heading from the lane the runner is in, the second rebuilds the lane points, and Update
 * turns runner and camera before input is read again. Gallery triggers lower or raise the floor
 * heights, and other trigger layers kill the runner, flash pickup particles or set generation
 * flags. Much of the state is public static, so other classes can read or set it. Start must run
 * first: it caches the runner and camera transforms, resets or keeps that shared state, and sets
 * state to BORN, which Update turns into LIVE and a deadly collision turns into DEAD.
 */
using UnityEngine;

[System.SerializableAttribute]
public class PlayerHandler : MonoBehaviour {
    /// <summary>
    /// BORN is the state Start sets; Update turns it into LIVE on the next frame after starting the
    /// footstep loop. DIR_UP is the heading of a fresh run, with the runner at yaw 180.
    /// </summary>
    static public int BORN=0,DIR_UP=0;
    /// <summary>
    /// PLAYER_BASE_MAX_Y, minY and maxY are computed from this field during type initialization,
    /// while it still holds its default 0, so assigning it later does not move them.
    /// </summary>
    static public float PLAYER_BASE_Y;
    /// <summary>
    /// Set true here when a crossing picks a new heading; Start resets it, and no other line of
    /// this class clears it.
    /// </summary>
    static public bool isDirChanged=false;
    /// <summary>
    /// currentSpeed is recomputed every LIVE frame as Z_SPEED times zAccelerationFactor, so it lies
    /// between 15 and 21. lastSpeed is a copy of it taken at the moment of death.
    /// </summary>
    static public float currentSpeed=0,lastSpeed=0;
    /// <summary>
    /// These constants share values across groups: BORN and DIR_UP are both 0, ZOMBIE equals
    /// JUMP_RISE (7), and VEHICLE equals JUMP_FALL (8). Each value is
    /// only compared within its own variable (state, jumpState, causeOfDeath, the buffers), so keep
    /// any new value distinct within its group.
    /// </summary>
    static public int NONE=-1,LIVE=1,DEAD=2,GO_RIGHT=3,GO_LEFT=4,GO_UP=5,GO_DOWN=6,JUMP_RISE=7,JUMP_FALL=8,ON_FLOOR=9,ON_CROSS=10,ON_GALLERY=11,NEAR_GALLERY=12,DIR_DOWN=1,DIR_RIGHT=2,DIR_LEFT=3,ZOMBIE=7,VEHICLE=8,MAX_SHOTGUN_SHOTS=6,MAX_CHAINSAW_SHOTS=3;
    /// <summary>
    /// Several values are derived from others: CAMERA_ROT_SPEED is 60 degrees per second,
    /// PLAYER_ROT_SPEED_SKATE is 100*(0.7/0.5)=140, CAMERA_ROT_SPEED_SKATE is 84, and
    /// PLAYER_GALLERY_MAX_Y is -7.1. DELTA_ERROR (1 unit) decides at a crossing whether the runner
    /// is off centre; DELTA_ERROR_2 (0.1) is the tolerance used when a lane change picks its
    /// target.
    /// </summary>
    static public float DELTA_ERROR=1,DELTA_ERROR_2=0.1f,LANE_HALF_WIDTH=2.8f,LANE_HALF_WIDTH_CAMERA=1.96f,X_SPEED=15,Y_SPEED=12,Z_SPEED=30,DESCENT_SPEED=6,Z_MIN_ACC=0.5f,Z_MAX_ACC=0.7f,PLAYER_ROT_SPEED=100,CAMERA_ROT_SPEED=PLAYER_ROT_SPEED*0.6f,PLAYER_ROT_SPEED_SKATE=PLAYER_ROT_SPEED*(Z_MAX_ACC/Z_MIN_ACC),CAMERA_ROT_SPEED_SKATE=PLAYER_ROT_SPEED_SKATE*0.6f,CAMERA_X_SPEED=8,CAMERA_DIST_FROM_PLAYER=5,BASE_PIXEL_DELTA_ACTION=50,BASE_DPI=218.1045f,CAMERA_BASE_Y=4,PLAYER_GALLERY_Y=-8.9f,CAMERA_GALLERY_Y=-4.9f,PLAYER_BASE_MAX_Y=PLAYER_BASE_Y+1.8f,PLAYER_GALLERY_MAX_Y=PLAYER_GALLERY_Y+1.8f,FX_BONUS_TTL=0.5f,DOWN_ACTION_TTL=0.8f,SHOOT_TTL=1,WAIT_GAMEOVER_TTL=2;
    /// <summary>
    /// subState is NONE while input is read, or ON_CROSS, NEAR_GALLERY or ON_GALLERY while a
    /// scripted motion runs. lastDir holds the heading before the most recent crossing, which the
    /// turn code uses to choose the rotation direction.
    /// </summary>
    static public int state=NONE,subState=NONE,currentDir=DIR_UP,lastDir=NONE;
    static public Vector3 currentCrossPos=Vector3.zero;
    /// <summary>
    /// zAccelerationFactor is clamped to [Z_MIN_ACC, Z_MAX_ACC] every LIVE frame. cameraAcc is only
    /// reset in Start within this class.
    /// </summary>
    static public float zAccelerationFactor=Z_MIN_ACC,cameraAcc=1;
    /// <summary>
    /// Holds ZOMBIE or VEHICLE once the runner dies, NONE before that.
    /// </summary>
    static public int causeOfDeath=NONE;
    /// <summary>
    /// Lane points are world positions. With the heading DIR_UP the runner faces yaw 180, so its
    /// right is world -x, which is why rightPoint sits at -LANE_HALF_WIDTH. Crossings rebuild these
    /// points for each new heading, and Update keeps their running-axis coordinate equal to the
    /// runner's.
    /// </summary>
    static public Vector3 rightPoint=new Vector3(-LANE_HALF_WIDTH,0,0),centerPoint=Vector3.zero,leftPoint=new Vector3(LANE_HALF_WIDTH,0,0);
    /// <summary>
    /// Camera targets matching the three lanes: LANE_HALF_WIDTH_CAMERA to each side and
    /// CAMERA_DIST_FROM_PLAYER behind along the running axis. Their running-axis coordinate is
    /// rewritten every LIVE frame.
    /// </summary>
    static private Vector3 cameraCenterPoint=new Vector3(0,0,CAMERA_DIST_FROM_PLAYER),cameraRightPoint=new Vector3(-LANE_HALF_WIDTH_CAMERA,0,CAMERA_DIST_FROM_PLAYER),cameraLeftPoint=new Vector3(LANE_HALF_WIDTH_CAMERA,0,CAMERA_DIST_FROM_PLAYER);
    /// <summary>
    /// Minimum swipe length in pixels for a touch to count as a move; Start scales it for the
    /// device on touch platforms. Being static, it carries over to a recreated runner.
    /// </summary>
    static public float pixelDeltaAction=BASE_PIXEL_DELTA_ACTION;
    /// <summary>
    /// Each crossing has two triggers; this flag alternates between them. While true, the next
    /// crossing trigger is treated as the first, which picks the heading; while false, as the
    /// second, which rebuilds the lane points.
    /// </summary>
    static private bool firstCross=true;
    /// <summary>
    /// Current floor height and jump apex height. They move between the base values and the gallery
    /// values while subState is ON_GALLERY, and the runner is clamped to minY on landing.
    /// </summary>
    static public float minY=PLAYER_BASE_Y,maxY=PLAYER_BASE_MAX_Y;
    /// <summary>
    /// Starts at NONE (-1), and this class only decrements it, so the shotgun and chainsaw stay off
    /// unless other code sets it above 0.
    /// </summary>
    static public int currentSessionShots=NONE;
    /// <summary>
    /// Cleared in the DEAD state once the camera has slid back to the centre lane while a helmet is
    /// worn.
    /// </summary>
    static public bool waitForCamReposition=true;
    /// <summary>
    /// Slot 0 holds the move being executed and slot 1 one queued move. Lateral entries are
    /// GO_RIGHT, GO_LEFT or NONE; vertical entries are GO_UP, GO_DOWN or NONE. Completed moves are
    /// cleared and queued ones promoted into slot 0.
    /// </summary>
    private int[] rightLeftMoveBuffer=new int[2],upDownMoveBuffer=new int[2];
    /// <summary>
    /// Lane point the current lateral move or turn alignment heads for; the centre lane by default.
    /// </summary>
    private Vector3 pointToReach=Vector3.zero;
    /// <summary>
    /// ON_FLOOR, JUMP_RISE or JUMP_FALL; only the GO_UP and GO_DOWN branches of Update change it.
    /// </summary>
    private int jumpState=ON_FLOOR;
    /// <summary>
    /// jumpAcc multiplies Y_SPEED for vertical motion and goes negative while falling. downTimer
    /// measures how long a floor slide has lasted.
    /// </summary>
    private float jumpAcc=1,downTimer=0,xToReach=0;
    /// <summary>
    /// True means the next lateral frame must choose a new pointToReach from the runner's position;
    /// set again on arrival and whenever a move is reversed.
    /// </summary>
    private bool startLateralMove=true;
    private float gameOverTimer=0;
    /// <summary>
    /// Static so that it survives recreation of the component; reset in Start and on expiry.
    /// </summary>
    static public float magnetTimer=0;
    /// <summary>
    /// magnetTTL and invincibilityTTL are overwritten from the upgrade level each time the effect
    /// starts, so these initial values only apply to levels outside 1 to 6. vehicleInvincibilityTTL
    /// ends vehicle immunity 2 s into the skating effect.
    /// </summary>
    private float magnetTTL=5,invincibilityTimer=0,invincibilityTTL=5,vehicleInvincibilityTTL=2,fxBonusParticlesTimer=0,shotgunFxTimer=0;
    /// <summary>
    /// One-shot request telling the vertical handler to set up a jump or slide on its next pass;
    /// cleared there.
    /// </summary>
    private bool startAction=false;
    /// <summary>
    /// Tracks one finger at a time; -1 means none. touchAction becomes true once that finger's
    /// swipe has produced a move, so one swipe yields at most one move until the finger lifts.
    /// </summary>
    private int currentFingerId=-1;
    private bool touchAction=false;
    private Vector2 startTouchPos=Vector2.zero,endTouchPos=Vector2.zero;
    /// <summary>
    /// Set during a crossing turn: first both rotations must finish, then both lateral alignments;
    /// subState returns to NONE only when all four are true.
    /// </summary>
    private bool endRotPlayer=false,endRotCamera=false,endAnimPlayer=false,endAnimCamera=false;
    /// <summary>
    /// True from the first gallery trigger to the second, that is while the floor is lowered or
    /// being lowered; static so that a recreated runner keeps the level it was on.
    /// </summary>
    static public bool descentGallery=false;
    /// <summary>
    /// Set when the runner leaves a gallery trigger; ON_GALLERY ends only once this is true and the
    /// heights have fully moved.
    /// </summary>
    private bool endGallery=false;
    /// <summary>
    /// enableInvincibility turns on skating, faster running and zombie immunity;
    /// enableVehicleInvincibility gives immunity to the ENEMY_02 layer. zombieKilled is a one-shot
    /// that the shotgun code consumes.
    /// </summary>
    static public bool enableMagnet=false,enableInvincibility=false,enableVehicleInvincibility=false,enableLifeUp=false,shotgunEnabled=false,chainsawEnabled=false,zombieKilled=false;
    /// <summary>
    /// Time since the last shotgun shot; the shotgun collider is re-armed once it reaches
    /// SHOOT_TTL.
    /// </summary>
    private float shootTimer=0;
    /// <summary>
    /// Request to start the chainsaw loop; consumed only while the chainsaw is enabled and stock
    /// remains.
    /// </summary>
    static public bool needChainsawSFX=false;
    /// <summary>
    /// Copied from the materials' _TintColor in Start; Update changes only the alpha and writes it
    /// back.
    /// </summary>
    private Color colorInvincibility,colorMagnet;
    private Vector3 rotVec=Vector3.zero;
    private Vector3 tmpVec=Vector3.zero;
    /// <summary>
    /// Remembers the crossing trigger last handled so that a repeated enter from the same object is
    /// ignored. Static, and cleared when a turn completes and on a fresh run.
    /// </summary>
    static private GameObject lastCrossGO=null;
    /// <summary>
    /// Same guard for gallery triggers; cleared when the runner enters NEAR_GALLERY so the next
    /// gallery can be entered.
    /// </summary>
    private GameObject lastGalleryGO=null;
    /// <summary>
    /// Static so that other classes can reach the runner's transform; assigned as the first step of
    /// Start.
    /// </summary>
    static public Transform objectTransform=null;
    private Transform cameraTransform=null;
    public Transform playerShadowTransform=null;
    public Transform ragdollPrefab=null;
    private Transform ragdollTransform=null;
    public GameObject magnetGO1=null,magnetGO2=null,invincibilityGO=null,shotgunGO=null,chainsawGO=null,hairGO=null,helmetGO=null,skateGO=null,playerSkinnedGO=null;
    public BoxCollider playerBoxCollider=null,shotgunCollider=null;
    public ParticleSystem fxBonusParticles=null,dashParticles=null;
    public GameObject fxShotGO=null;
    public AudioSource footstepASource=null,chainsawASource=null;
    public AudioClip playerFootstepAClip=null,wpnChainsawAClip=null;
    /// <summary>
    /// Extension hooks with empty bodies here: Start calls the load hook as its last step and
    /// OnDestroy calls the unload hook.
    /// </summary>
    public virtual void LoadInGameAssets() {}
    public virtual void UnloadInGameAssets() {}
    // Use this for initialization
    public virtual void Start() {
	// Must come first, since every later step of Start and all of Update use this cached
	// transform.
	objectTransform=transform;
	// Set PIXEL_DELTA_ACTION
	if(LoopHandler.devicePlatform!=LoopHandler.PLATFORM_DESKTOP) {
	    float dpi=Screen.dpi;
	    // Screen.dpi reports 0 when the density is unknown, so screen height picks a fixed
	    // threshold instead.
	    if(dpi>0) {
		pixelDeltaAction=BASE_PIXEL_DELTA_ACTION*BASE_DPI/dpi;
	    }
	    else {
		// Tablets between 1025 and 2047 pixels high keep whatever threshold the static field
		// already holds.
		if(LoopHandler.isTablet) {
		    if(Screen.height<=1024) {
			pixelDeltaAction=30;
		    }
		    else if(Screen.height>=2048) {
			pixelDeltaAction=60;
		    }
		}
		else {
		    // The second test is always true once the first fails, so phones get 30 pixels below
		    // 960 pixels of height and 74 otherwise.
		    if(Screen.height<960) {
			pixelDeltaAction=30;
		    }
		    else if(Screen.height>=960) {
			pixelDeltaAction=74;
		    }
		}
	    }
	}
	// A fresh run resets the static heading, lane points and floor heights and places the camera;
	// a recreated runner keeps all of them and is placed relative to the camera instead.
	if(!StageHandler.playerRecreated) {
	    cameraCenterPoint=new Vector3(0,0,CAMERA_DIST_FROM_PLAYER);
	    cameraRightPoint=new Vector3(-LANE_HALF_WIDTH_CAMERA,0,CAMERA_DIST_FROM_PLAYER);
	    cameraLeftPoint=new Vector3(LANE_HALF_WIDTH_CAMERA,0,CAMERA_DIST_FROM_PLAYER);
	    // Requires a scene object named "Camera".
	    cameraTransform=GameObject.Find("Camera").transform;
	    // Puts the camera targets CAMERA_DIST_FROM_PLAYER behind the runner along the camera's
	    // forward axis: with the runner at z 0 and a camera forward.z of -1 they get z 5.
	    cameraCenterPoint.z=cameraRightPoint.z=cameraLeftPoint.z=objectTransform.position.z-cameraTransform.forward.z*CAMERA_DIST_FROM_PLAYER;
	    // Only z is changed; the camera keeps its scene x and y.
	    Vector3 tmpIVec=cameraTransform.position;
	    tmpIVec.z=cameraCenterPoint.z;
	    cameraTransform.position=tmpIVec;
	    currentDir=DIR_UP;
	    lastDir=NONE;
	    rightPoint=new Vector3(-LANE_HALF_WIDTH,0,0);
	    centerPoint=Vector3.zero;
	    leftPoint=new Vector3(LANE_HALF_WIDTH,0,0);
	    minY=PLAYER_BASE_Y;
	    maxY=PLAYER_BASE_MAX_Y;
	    descentGallery=false;
	    firstCross=true;
	    lastCrossGO=null;
	}
	else {
	    // Initialize player object's position
	    cameraTransform=GameObject.Find("Camera").transform;
	    // A recreated runner starts from the camera's x/z at the current floor height (minY, so
	    // this also works inside a gallery). The last line of this branch then pushes it forward by
	    // the camera distance.
	    Vector3 tmpVec=objectTransform.position;
	    tmpVec.x=cameraTransform.position.x;
	    objectTransform.position=tmpVec;
	    tmpVec=objectTransform.position;
	    tmpVec.y=minY;
	    objectTransform.position=tmpVec;
	    tmpVec=objectTransform.position;
	    tmpVec.z=cameraTransform.position.z;
	    objectTransform.position=tmpVec;
	    // Yaw for each heading: UP 180, DOWN 0, LEFT 90, RIGHT 270. The turn code in Update
	    // assumes these angles.
	    if(currentDir==DIR_UP)
		objectTransform.localEulerAngles=new Vector3(0,180,0);
	    else if(currentDir==DIR_DOWN)
		objectTransform.localEulerAngles=new Vector3(0,0,0);
	    else if(currentDir==DIR_LEFT)
		objectTransform.localEulerAngles=new Vector3(0,90,0);
	    else if(currentDir==DIR_RIGHT)
		objectTransform.localEulerAngles=new Vector3(0,270,0);
	    // Placing the runner at the camera and then moving it forward puts it exactly the follow
	    // distance ahead, so the follow code in Update starts without a catch-up.
	    objectTransform.position+=objectTransform.forward*CAMERA_DIST_FROM_PLAYER;
	}
	// Animation speed
	animation["Run"].speed=2;
	animation["RunChainsaw"].speed=2;
	animation["RunShotgun"].speed=2;
	animation["Jump"].speed=2;
	animation["DashIn"].speed=3.5f;
	animation["DashOut"].speed=3.5f;
	animation["JumpShotgun"].speed=2;
	animation["DashInShotgun"].speed=3.5f;
	animation["DashOutShotgun"].speed=3.5f;
	animation["JumpChainsaw"].speed=2;
	animation["DashInChainsaw"].speed=3.5f;
	animation["DashOutChainsaw"].speed=3.5f;
	animation["Skating"].speed=2;
	// Misc init
	state=BORN;
	subState=NONE;
	isDirChanged=false;
	pointToReach=centerPoint;
	currentCrossPos=Vector3.zero;
	// Starting with empty buffers means the runner begins in its run animation with no queued
	// moves.
	rightLeftMoveBuffer[0]=rightLeftMoveBuffer[1]=upDownMoveBuffer[0]=upDownMoveBuffer[1]=NONE;
	// Both the run speed and the camera values start from their minimum.
	zAccelerationFactor=Z_MIN_ACC;
	cameraAcc=1;
	currentSpeed=0;
	lastSpeed=0;
	causeOfDeath=NONE;
	enableLifeUp=false;
	enableMagnet=false;
	magnetTimer=0;
	// A recreated runner gets both immunities, so it starts skating with its timers running. The
	// flag is read in the branch above and cleared only here, so that branch sees it too.
	if(StageHandler.playerRecreated) {
	    enableInvincibility=true;
	    enableVehicleInvincibility=true;
	    StageHandler.playerRecreated=false;
	}
	else {
	    enableInvincibility=false;
	    enableVehicleInvincibility=false;
	}
	shotgunEnabled=false;
	chainsawEnabled=false;
	zombieKilled=false;
	waitForCamReposition=true;
	needChainsawSFX=false;
	// Needs both effect objects assigned and their materials to have a _TintColor property.
	colorInvincibility=invincibilityGO.renderer.material.GetColor("_TintColor");
	colorMagnet=magnetGO2.renderer.material.GetColor("_TintColor");
	// Runs after all fields are reset, so the hook sees the initialized state.
	LoadInGameAssets();
    }

    // Update is called once per frame
    public virtual void Update() {
	// While paused, looping sounds are paused and muted and every animation clip is frozen, and
	// the method returns before any movement, timer or trigger-driven change is applied.
	if(LoopHandler.gameInPause) {
	    // Setting mute marks the sources this pause stopped, so that on resume only those are
	    // restarted.
	    if(LoopHandler.enableSound!=0 && chainsawASource!=null && chainsawASource.clip!=null && chainsawASource.isPlaying) {
		chainsawASource.Pause();
		chainsawASource.mute=true;
	    }
	    if(LoopHandler.enableSound!=0 && footstepASource!=null && footstepASource.clip!=null && footstepASource.isPlaying) {
		footstepASource.Pause();
		footstepASource.mute=true;
	    }
	    animation["Run"].speed=0;
	    animation["RunChainsaw"].speed=0;
	    animation["RunShotgun"].speed=0;
	    animation["Jump"].speed=0;
	    animation["DashIn"].speed=0;
	    animation["DashOut"].speed=0;
	    animation["JumpShotgun"].speed=0;
	    animation["DashInShotgun"].speed=0;
	    animation["DashOutShotgun"].speed=0;
	    animation["JumpChainsaw"].speed=0;
	    animation["DashInChainsaw"].speed=0;
	    animation["DashOutChainsaw"].speed=0;
	    animation["Skating"].speed=0;
	    // Returning here also stops deltaTime from being counted by any effect timer during the
	    // pause.
	    return;
	}
	else {
	    // Run speed drops below 2 only through the pause branch, so this block runs once, on the
	    // first frame after a pause.
	    if(animation["Run"].speed<2) {
		// Only sources that are muted and not playing were stopped by the pause; others are left
		// alone.
		if(LoopHandler.enableSound!=0 && chainsawASource!=null && chainsawASource.clip!=null && !chainsawASource.isPlaying && chainsawASource.mute) {
		    chainsawASource.Play();
		    chainsawASource.mute=false;
		}
		if(LoopHandler.enableSound!=0 && footstepASource!=null && footstepASource.clip!=null && !footstepASource.isPlaying && footstepASource.mute) {
		    footstepASource.Play();
		    footstepASource.mute=false;
		}
		animation["Run"].speed=2;
		animation["RunChainsaw"].speed=2;
		animation["RunShotgun"].speed=2;
		animation["Jump"].speed=2;
		animation["DashIn"].speed=3.5f;
		animation["DashOut"].speed=3.5f;
		animation["JumpShotgun"].speed=2;
		animation["DashInShotgun"].speed=3.5f;
		animation["DashOutShotgun"].speed=3.5f;
		animation["JumpChainsaw"].speed=2;
		animation["DashInChainsaw"].speed=3.5f;
		animation["DashOutChainsaw"].speed=3.5f;
		animation["Skating"].speed=2;
	    }
	}
	// deltaTime is capped at 1/16 s. A 0.2 s hitch is handled as 0.0625 s, so at the top speed of
	// 21 the runner moves at most about 1.31 units in a frame and the game runs slower instead of
	// jumping ahead.
	var deltaTime=Time.deltaTime;
	deltaTime=Mathf.Min(deltaTime,1.0f/16.0f);
	// The first LIVE-bound frame starts the footstep loop and promotes the state; no movement
	// happens on this frame.
	if(state==BORN) {
	    if(LoopHandler.enableSound!=0 && footstepASource!=null && !footstepASource.isPlaying) {
		footstepASource.clip=playerFootstepAClip;
		footstepASource.Play();
	    }
	    state=LIVE;
	}
	else if(state==LIVE) {
	    // moveDone marks that the current input has already been placed in a buffer slot; later
	    // slots are then only cleaned up.
	    var i=0;
	    var moveDone=false;
	    // Keys are read only on desktop and only while subState is NONE, so input is ignored
	    // during turns and gallery approaches.
	    if(LoopHandler.devicePlatform==LoopHandler.PLATFORM_DESKTOP && subState==NONE) {
		// A right press takes the first slot that is empty or holds the opposite move. Examples:
		// [NONE,NONE] becomes [GO_RIGHT,NONE]; [GO_LEFT,NONE] becomes [GO_RIGHT,NONE] and restarts
		// target selection; [GO_RIGHT,NONE] becomes [GO_RIGHT,GO_RIGHT]; [GO_RIGHT,GO_RIGHT] drops
		// the press.
		if(Input.GetKeyDown("right")) {
		    for(i=0;i<rightLeftMoveBuffer.Length;i++) {
			if(!moveDone && (rightLeftMoveBuffer[i]==NONE || rightLeftMoveBuffer[i]==GO_LEFT)) {
			    // Reversing a move mid-way forces a new target, so the runner heads back rather
			    // than continuing to the old lane.
			    if(rightLeftMoveBuffer[i]==GO_LEFT) startLateralMove=true;
			    rightLeftMoveBuffer[i]=GO_RIGHT;
			    moveDone=true;
			}
			else {
			    // An opposite move queued behind the newly placed one is dropped.
			    if(moveDone && rightLeftMoveBuffer[i]==GO_LEFT) rightLeftMoveBuffer[i]=NONE;
			}
		    }
		}
		else if(Input.GetKeyDown("left")) {
		    // Mirror of the right-key handling with the directions swapped.
		    for(i=0;i<rightLeftMoveBuffer.Length;i++) {
			if(!moveDone && (rightLeftMoveBuffer[i]==NONE || rightLeftMoveBuffer[i]==GO_RIGHT)) {
			    if(rightLeftMoveBuffer[i]==GO_RIGHT) startLateralMove=true;
			    rightLeftMoveBuffer[i]=GO_LEFT;
			    moveDone=true;
			}
			else {
			    if(moveDone && rightLeftMoveBuffer[i]==GO_RIGHT) rightLeftMoveBuffer[i]=NONE;
			}
		    }
		}
		else if(Input.GetKeyDown("up")) {
		    // No jump can be queued while the runner is still rising.
		    if(jumpState!=JUMP_RISE) {
			// If slot 0 is a slide begun in the air, the jump may only go into slot 1; the landing
			// code then promotes it.
			if(upDownMoveBuffer[0]==GO_DOWN && jumpState!=ON_FLOOR) {
			    for(i=1;i<upDownMoveBuffer.Length;i++)
				if(!moveDone && upDownMoveBuffer[i]!=GO_UP) {
				    upDownMoveBuffer[i]=GO_UP;
				    moveDone=true;
				}
				else {
				    if(moveDone && upDownMoveBuffer[i]==GO_DOWN) upDownMoveBuffer[i]=NONE;
				}
			}
			else {
			    // Otherwise the jump takes the first slot not already holding GO_UP, so on the
			    // floor it replaces an ongoing slide in slot 0 at once, and in the air during a
			    // jump fall it is queued behind it.
			    for(i=0;i<upDownMoveBuffer.Length;i++)
				if(!moveDone && upDownMoveBuffer[i]!=GO_UP) {
				    upDownMoveBuffer[i]=GO_UP;
				    moveDone=true;
				    // Only a move placed in slot 0 needs set-up; a queued move gets startAction
				    // when it is promoted.
				    if(i==0) startAction=true;
				}
				else {
				    if(moveDone && upDownMoveBuffer[i]==GO_DOWN) upDownMoveBuffer[i]=NONE;
				}
			}
		    }
		}
		else if(Input.GetKeyDown("down") && !enableInvincibility) {
		    // Slides are refused while skating. With no lateral move active, a slide takes slot 0:
		    // pressing down during a jump turns slot 0 into GO_DOWN and the runner drops fast.
		    // During a lateral move it can only be queued in slot 1, and lateral arrival promotes
		    // it.
		    for(i=0;i<upDownMoveBuffer.Length;i++)
			if(!moveDone && upDownMoveBuffer[i]!=GO_DOWN) {
			    // Slot 0 may hold a slide only when no lateral move is running.
			    if(rightLeftMoveBuffer[0]==NONE) {
				upDownMoveBuffer[i]=GO_DOWN;
				moveDone=true;
				if(i==0) startAction=true;
			    }
			    else if(i!=0) {
				upDownMoveBuffer[i]=GO_DOWN;
				moveDone=true;
			    }
			}
			else {
			    // Once the slide has been placed, anything queued behind it, including a queued
			    // jump, is dropped.
			    if(moveDone) {
				upDownMoveBuffer[i]=NONE;
			    }
			}
		}
	    }
	    else {
		// Reached on touch platforms, and on desktop while subState is not NONE, where this test
		// then skips all touch handling.
		if(subState==NONE) {
		    // With no fingers down the gesture state is reset so the next touch starts a fresh
		    // swipe.
		    if(Input.touches.Length==0) {
			currentFingerId=-1;
			touchAction=false;
			startTouchPos.x=startTouchPos.y=0;
			endTouchPos.x=endTouchPos.y=0;
		    }
		    else {
			// The first active touch becomes the tracked finger; only its Moved events are
			// measured, from where it first touched down.
			foreach(Touch touch in Input.touches)
			    if(touch.phase!=TouchPhase.Canceled && touch.phase!=TouchPhase.Ended) {
				if(currentFingerId==-1) {
				    currentFingerId=touch.fingerId;
				    startTouchPos=touch.position;
				}
				// touchAction stops further moves from the same swipe, so a long drag gives one
				// move.
				if(currentFingerId==touch.fingerId && touch.phase==TouchPhase.Moved && !touchAction) {
				    endTouchPos=touch.position;
				    float diffXTouch=Mathf.Abs(startTouchPos.x-endTouchPos.x);
				    float diffYTouch=Mathf.Abs(startTouchPos.y-endTouchPos.y);
				    // The dominant axis decides, with ties going horizontal. With start (100,100),
				    // end (160,120) and a 50-pixel threshold, dx 60 is at least dy 20 and at least
				    // 50, so this is a right swipe.
				    if(diffXTouch>=diffYTouch) {
					if(diffXTouch>=pixelDeltaAction) {
					    touchAction=true;
					    // Placement into the buffer is the same as for the arrow keys.
					    if(startTouchPos.x<endTouchPos.x) {
						for(i=0;i<rightLeftMoveBuffer.Length;i++) {
						    if(!moveDone && (rightLeftMoveBuffer[i]==NONE || rightLeftMoveBuffer[i]==GO_LEFT)) {
							if(rightLeftMoveBuffer[i]==GO_LEFT) startLateralMove=true;
							rightLeftMoveBuffer[i]=GO_RIGHT;
							moveDone=true;
						    }
						    else {
							if(moveDone && rightLeftMoveBuffer[i]==GO_LEFT) rightLeftMoveBuffer[i]=NONE;
						    }
						}
					    }
					    else if(startTouchPos.x>endTouchPos.x) {
						for(i=0;i<rightLeftMoveBuffer.Length;i++) {
						    if(!moveDone && (rightLeftMoveBuffer[i]==NONE || rightLeftMoveBuffer[i]==GO_RIGHT)) {
							if(rightLeftMoveBuffer[i]==GO_RIGHT) startLateralMove=true;
							rightLeftMoveBuffer[i]=GO_LEFT;
							moveDone=true;
						    }
						    else {
							if(moveDone && rightLeftMoveBuffer[i]==GO_RIGHT) rightLeftMoveBuffer[i]=NONE;
						    }
						}
					    }
					}
				    }
				    else {
					// Touch positions grow upward on screen, so a larger end y means an upward
					// swipe.
					if(diffYTouch>=pixelDeltaAction) {
					    // touchAction is set even when the jump is refused during a rise, so that
					    // swipe is spent.
					    if(startTouchPos.y<endTouchPos.y) {
						touchAction=true;
						if(jumpState!=JUMP_RISE) {
						    if(upDownMoveBuffer[0]==GO_DOWN && jumpState!=ON_FLOOR) {
							for(i=1;i<upDownMoveBuffer.Length;i++)
							    if(!moveDone && upDownMoveBuffer[i]!=GO_UP) {
								upDownMoveBuffer[i]=GO_UP;
								moveDone=true;
							    }
							    else {
								if(moveDone && upDownMoveBuffer[i]==GO_DOWN) upDownMoveBuffer[i]=NONE;
							    }
						    }
						    else {
							for(i=0;i<upDownMoveBuffer.Length;i++)
							    if(!moveDone && upDownMoveBuffer[i]!=GO_UP) {
								upDownMoveBuffer[i]=GO_UP;
								moveDone=true;
								if(i==0) startAction=true;
							    }
							    else {
								if(moveDone && upDownMoveBuffer[i]==GO_DOWN) upDownMoveBuffer[i]=NONE;
							    }
						    }
						}
					    }
					    else if(startTouchPos.y>endTouchPos.y && !enableInvincibility) {
						// During skating the down branch is not entered at all, so touchAction
						// stays false and the same finger may still swipe in another direction.
						touchAction=true;
						for(i=0;i<upDownMoveBuffer.Length;i++)
						    if(!moveDone && upDownMoveBuffer[i]!=GO_DOWN) {
							if(rightLeftMoveBuffer[0]==NONE) {
							    upDownMoveBuffer[i]=GO_DOWN;
							    moveDone=true;
							    if(i==0) startAction=true;
							}
							else if(i!=0) {
							    upDownMoveBuffer[i]=GO_DOWN;
							    moveDone=true;
							}
						    }
						    else {
							if(moveDone) {
							    upDownMoveBuffer[i]=NONE;
							}
						    }
					    }
					}
				    }
				}
			    }
			    else {
				// Lifting or cancelling the tracked finger ends the gesture; other fingers are
				// ignored.
				if(touch.fingerId==currentFingerId) {
				    currentFingerId=-1;
				    touchAction=false;
				    startTouchPos.x=startTouchPos.y=0;
				    endTouchPos.x=endTouchPos.y=0;
				}
			    }
		    }
		}
	    }

	    // Set player's acceleration on running
	    if(enableInvincibility) {
		// Speed eases toward the skating maximum at 0.5 per second: going from 0.5 to 0.7 takes
		// 0.4 s, raising currentSpeed from 15 to 21, and eases back the same way afterwards.
		zAccelerationFactor=Mathf.Clamp(zAccelerationFactor+deltaTime*0.5f,Z_MIN_ACC,Z_MAX_ACC);
	    }
	    else {
		zAccelerationFactor=Mathf.Clamp(zAccelerationFactor-deltaTime*0.5f,Z_MIN_ACC,Z_MAX_ACC);
	    }
	    // Shotgun shots
	    if(shotgunEnabled && LoopHandler.shotgunCount>0 && currentSessionShots>0) {
		// The shotgun needs stock and session shots. SHOOT_TTL after the last shot its collider is
		// armed, and only while no move is running.
		shootTimer+=deltaTime;
		if(shootTimer>=SHOOT_TTL) {
		    if(rightLeftMoveBuffer[0]==NONE && upDownMoveBuffer[0]==NONE) {
			shotgunCollider.enabled=true;
		    }
		    else {
			shotgunCollider.enabled=false;
		    }
		}
		// A kill reported through zombieKilled spends one shot from both counters, disarms the
		// collider, restarts the cooldown, shows the muzzle flash and asks for the score text.
		if(zombieKilled) {
		    zombieKilled=false;
		    shotgunCollider.enabled=false;
		    LoopHandler.shotgunCount--;
		    currentSessionShots--;
		    shootTimer=0;
		    fxShotGO.SetActive(true);
		    LoopHandler.needZombieScoreText=true;
		    // Running out of either counter turns the shotgun off; the visibility sync below then
		    // hides it.
		    if(LoopHandler.shotgunCount<=0 || currentSessionShots<=0) {
			shotgunEnabled=false;
		    }
		}
	    }
	    else if(!shotgunEnabled) {
		// With the shotgun off, any pending kill report is discarded. While it stays enabled with
		// no stock or session shots left, neither branch runs.
		zombieKilled=false;
		shotgunCollider.enabled=false;
		shootTimer=0;
	    }
	    // FX shot
	    if(fxShotGO.activeSelf) {
		// The muzzle flash shows for 0.07 s; the random roll gives the next flash a different
		// orientation.
		shotgunFxTimer+=deltaTime;
		if(shotgunFxTimer>=0.07f) {
		    shotgunFxTimer=0;
		    fxShotGO.transform.Rotate(0,0,Random.Range(0,360f));
		    fxShotGO.SetActive(false);
		}
	    }
	    // Chainsaw check
	    if(LoopHandler.chainsawCount<=0 || currentSessionShots<=0) {
		// The chainsaw shuts off when either counter is exhausted, and its sound is stopped and
		// cleared.
		if(chainsawEnabled) {
		    chainsawEnabled=false;
		    if(LoopHandler.enableSound!=0 && chainsawASource!=null) {
			chainsawASource.Stop();
			chainsawASource.clip=null;
		    }
		}
	    }
	    else {
		if(chainsawEnabled && needChainsawSFX) {
		    needChainsawSFX=false;
		    // Comparing the clip first keeps a repeated request from restarting a loop that is
		    // already set.
		    if(LoopHandler.enableSound!=0 && chainsawASource!=null && chainsawASource.clip!=wpnChainsawAClip) {
			chainsawASource.clip=wpnChainsawAClip;
			chainsawASource.Play();
		    }
		}
	    }

	    if(rightLeftMoveBuffer[0]==NONE && upDownMoveBuffer[0]==NONE) {
		// The chainsaw collider is active only while no move is running, matching the zombie
		// exemption in OnTriggerEnter; it is switched even when the chainsaw object is hidden.
		chainsawGO.collider.enabled=true;
	    }
	    else {
		chainsawGO.collider.enabled=false;
	    }
	    // Shotgun
	    if(shotgunEnabled && !shotgunGO.activeSelf) {
		// Visibility of equipment follows the flags: shotgun, chainsaw, skateboard while
		// invincible, and the helmet replacing the hair while enableLifeUp is set.
		shotgunGO.SetActive(true);
	    }
	    else if(!shotgunEnabled && shotgunGO.activeSelf) {
		shotgunGO.SetActive(false);
	    }
	    // Chainsaw
	    if(chainsawEnabled && !chainsawGO.activeSelf) {
		chainsawGO.SetActive(true);
	    }
	    else if(!chainsawEnabled && chainsawGO.activeSelf){
		chainsawGO.SetActive(false);
	    }
	    if(enableInvincibility && !skateGO.activeSelf) {
		skateGO.SetActive(true);
	    }
	    else if(!enableInvincibility && skateGO.activeSelf){
		skateGO.SetActive(false);
	    }
	    // Helmet
	    if(enableLifeUp && !helmetGO.activeSelf) {
		helmetGO.SetActive(true);
		hairGO.SetActive(false);
	    }
	    else if(!enableLifeUp && helmetGO.activeSelf) {
		helmetGO.SetActive(false);
		hairGO.SetActive(true);
	    }

	    // During a turn, input is ignored and runner and camera first rotate to the new heading,
	    // then ease sideways onto the new lanes, while both keep moving forward.
	    if(subState==ON_CROSS) {
		// Player rotation
		var rotSpeed=0.0f;
		if(enableInvincibility) rotSpeed=PLAYER_ROT_SPEED_SKATE;
		else rotSpeed=PLAYER_ROT_SPEED;
		// localEulerAngles returns yaw in [0,360). A 90-degree turn takes 0.9 s at 100 degrees per
		// second, or about 0.64 s at the skating speed of 140.
		rotVec.y=objectTransform.localEulerAngles.y;
		if(!endRotPlayer) {
		    if(currentDir==DIR_RIGHT) {
			if(lastDir==DIR_UP) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y>=270) {
				rotVec.y=270;
				endRotPlayer=true;
			    }
			}
			else if(lastDir==DIR_DOWN) {
			    rotVec.y-=rotSpeed*deltaTime;
			    // The second bound keeps the first frame from snapping: from yaw 0 the first step
			    // gives about -1.6, which is not above 180, so rotation continues through 359 down
			    // to 270.
			    if(rotVec.y<=270 && rotVec.y>180) {
				rotVec.y=270;
				endRotPlayer=true;
			    }
			}
		    }
		    else if(currentDir==DIR_LEFT) {
			if(lastDir==DIR_UP) {
			    rotVec.y-=rotSpeed*deltaTime;
			    if(rotVec.y<=90) {
				rotVec.y=90;
				endRotPlayer=true;
			    }
			}
			else if(lastDir==DIR_DOWN) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y>=90 && rotVec.y<180) {
				rotVec.y=90;
				endRotPlayer=true;
			    }
			}
		    }
		    else if(currentDir==DIR_UP) {
			if(lastDir==DIR_RIGHT) {
			    rotVec.y-=rotSpeed*deltaTime;
			    if(rotVec.y<=180) {
				rotVec.y=180;
				endRotPlayer=true;
			    }
			}
			else if(lastDir==DIR_LEFT) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y>=180) {
				rotVec.y=180;
				endRotPlayer=true;
			    }
			}
		    }
		    else if(currentDir==DIR_DOWN) {
			if(lastDir==DIR_RIGHT) {
			    rotVec.y+=rotSpeed*deltaTime;
			    // From yaw 270 the angle grows until it wraps past 360 to a small value, which is
			    // below 270 and ends the turn at 0.
			    if(rotVec.y<270) {
				rotVec.y=0;
				endRotPlayer=true;
			    }
			}
			else if(lastDir==DIR_LEFT) {
			    rotVec.y-=rotSpeed*deltaTime;
			    // From yaw 90 the angle shrinks until it wraps to about 359, which is above 90 and
			    // ends the turn at 0.
			    if(rotVec.y>90) {
				rotVec.y=0;
				endRotPlayer=true;
			    }
			}
		    }
		    // Only yaw changes on the runner; pitch and roll are forced to 0.
		    rotVec.x=0;
		    rotVec.z=0;
		    objectTransform.localEulerAngles=rotVec;
		}
		// Camera rotation
		if(!endRotCamera) {
		    // The camera turns more slowly than the runner, 60 or 84 degrees per second, so a
		    // 90-degree turn takes about 1.5 s, or about 1.07 s while skating, and it keeps a
		    // 20-degree downward pitch.
		    rotVec.y=cameraTransform.localEulerAngles.y;
		    if(enableInvincibility) rotSpeed=CAMERA_ROT_SPEED_SKATE;
		    else rotSpeed=CAMERA_ROT_SPEED;
		    if(currentDir==DIR_RIGHT) {
			if(lastDir==DIR_UP) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y>=270) {
				rotVec.y=270;
				endRotCamera=true;
			    }
			}
			else if(lastDir==DIR_DOWN) {
			    rotVec.y-=rotSpeed*deltaTime;
			    if(rotVec.y<=270 && rotVec.y>180) {
				rotVec.y=270;
				endRotCamera=true;
			    }
			}
		    }
		    else if(currentDir==DIR_LEFT) {
			if(lastDir==DIR_UP) {
			    rotVec.y-=rotSpeed*deltaTime;
			    if(rotVec.y<=90) {
				rotVec.y=90;
				endRotCamera=true;
			    }
			}
			else if(lastDir==DIR_DOWN) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y>=90 && rotVec.y<180) {
				rotVec.y=90;
				endRotCamera=true;
			    }
			}
		    }
		    else if(currentDir==DIR_UP) {
			if(lastDir==DIR_RIGHT) {
			    rotVec.y-=rotSpeed*deltaTime;
			    if(rotVec.y<=180) {
				rotVec.y=180;
				endRotCamera=true;
			    }
			}
			else if(lastDir==DIR_LEFT) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y>=180) {
				rotVec.y=180;
				endRotCamera=true;
			    }
			}
		    }
		    else if(currentDir==DIR_DOWN) {
			if(lastDir==DIR_RIGHT) {
			    rotVec.y+=rotSpeed*deltaTime;
			    if(rotVec.y<270) {
				rotVec.y=0;
				endRotCamera=true;
			    }
			}
			else if(lastDir==DIR_LEFT) {
			    rotVec.y-=rotSpeed*deltaTime;
			    if(rotVec.y>90) {
				rotVec.y=0;
				endRotCamera=true;
			    }
			}
		    }
		    rotVec.x=20;
		    rotVec.z=0;
		    cameraTransform.localEulerAngles=rotVec;
		}
		// Object forward
		currentSpeed=Z_SPEED*zAccelerationFactor;
		objectTransform.position+=objectTransform.forward*currentSpeed*deltaTime;
		cameraTransform.position+=cameraTransform.forward*currentSpeed*deltaTime;
		tmpVec=cameraTransform.position;
		tmpVec.y=CAMERA_BASE_Y;
		cameraTransform.position=tmpVec;
		if(endRotCamera && endRotPlayer) {
		    // After both rotations end, runner and camera slide across at 5 units per second
		    // toward the new lanes, each clamped on arrival. The sign comes from the transform's
		    // right vector: at yaw 270 it is (0,0,1), so subtracting right.z lowers z.
		    var tmpDeltaMove=5*deltaTime;
		    // The camera target is the side point matching pointToReach: turning RIGHT from UP
		    // sends the runner to rightPoint and the camera to cameraRightPoint.
		    if(currentDir==DIR_RIGHT) {
			if(lastDir==DIR_UP) {
			    if(objectTransform.position.z>pointToReach.z) {
				tmpVec=objectTransform.position;
				tmpVec.z-=objectTransform.right.z*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.z<=pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z=pointToReach.z;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.z<pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z+=objectTransform.right.z*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.z>=pointToReach.z) {
					tmpVec=objectTransform.position;
					tmpVec.z=pointToReach.z;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    // The camera is judged on its own axis value, so it can finish before or after the
			    // runner.
			    if(cameraTransform.position.z>cameraRightPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z-=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z<=cameraRightPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraRightPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.z<cameraRightPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z+=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z>=cameraRightPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraRightPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
			else if(lastDir==DIR_DOWN) {
			    if(objectTransform.position.z<pointToReach.z) {
				tmpVec=objectTransform.position;
				tmpVec.z+=objectTransform.right.z*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.z>=pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z=pointToReach.z;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.z>pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z-=objectTransform.right.z*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.z<=pointToReach.z) {
					tmpVec=objectTransform.position;
					tmpVec.z=pointToReach.z;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.z<cameraLeftPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z+=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z>=cameraLeftPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraLeftPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.z>cameraLeftPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z-=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z<=cameraLeftPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraLeftPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
		    }
		    else if(currentDir==DIR_LEFT) {
			if(lastDir==DIR_UP) {
			    if(objectTransform.position.z>pointToReach.z) {
				tmpVec=objectTransform.position;
				tmpVec.z+=objectTransform.right.z*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.z<=pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z=pointToReach.z;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.z<pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z-=objectTransform.right.z*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.z>=pointToReach.z) {
					tmpVec=objectTransform.position;
					tmpVec.z=pointToReach.z;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.z>cameraLeftPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z+=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z<=cameraLeftPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraLeftPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.z<cameraLeftPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z-=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z>=cameraLeftPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraLeftPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
			else if(lastDir==DIR_DOWN) {
			    if(objectTransform.position.z<pointToReach.z) {
				tmpVec=objectTransform.position;
				tmpVec.z-=objectTransform.right.z*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.z>=pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z=pointToReach.z;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.z>pointToReach.z) {
				    tmpVec=objectTransform.position;
				    tmpVec.z+=objectTransform.right.z*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.z<=pointToReach.z) {
					tmpVec=objectTransform.position;
					tmpVec.z=pointToReach.z;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.z<cameraRightPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z-=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z>=cameraRightPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraRightPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.z>cameraRightPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z+=cameraTransform.right.z*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.z<=cameraRightPoint.z) {
				    tmpVec=cameraTransform.position;
				    tmpVec.z=cameraRightPoint.z;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
		    }
		    else if(currentDir==DIR_UP) {
			if(lastDir==DIR_RIGHT) {
			    if(objectTransform.position.x>pointToReach.x) {
				tmpVec=objectTransform.position;
				tmpVec.x+=objectTransform.right.x*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.x<pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x=pointToReach.x;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.x<pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x-=objectTransform.right.x*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.x>pointToReach.x) {
					tmpVec=objectTransform.position;
					tmpVec.x=pointToReach.x;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.x>cameraLeftPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x+=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x<cameraLeftPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraLeftPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.x<cameraLeftPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x-=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x>cameraLeftPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraLeftPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
			else if(lastDir==DIR_LEFT) {
			    if(objectTransform.position.x<pointToReach.x) {
				tmpVec=objectTransform.position;
				tmpVec.x-=objectTransform.right.x*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.x>=pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x=pointToReach.x;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.x>pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x+=objectTransform.right.x*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.x<=pointToReach.x) {
					tmpVec=objectTransform.position;
					tmpVec.x=pointToReach.x;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.x<cameraRightPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x-=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x>=cameraRightPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraRightPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.x>cameraRightPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x+=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x<=cameraRightPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraRightPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
		    }
		    else if(currentDir==DIR_DOWN) {
			if(lastDir==DIR_RIGHT) {
			    if(objectTransform.position.x>pointToReach.x) {
				tmpVec=objectTransform.position;
				tmpVec.x-=objectTransform.right.x*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.x<pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x=pointToReach.x;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.x<pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x+=objectTransform.right.x*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.x>pointToReach.x) {
					tmpVec=objectTransform.position;
					tmpVec.x=pointToReach.x;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.x>cameraRightPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x-=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x<cameraRightPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraRightPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.x<cameraRightPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x+=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x>cameraRightPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraRightPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
			else if(lastDir==DIR_LEFT) {
			    if(objectTransform.position.x<pointToReach.x) {
				tmpVec=objectTransform.position;
				tmpVec.x+=objectTransform.right.x*tmpDeltaMove;
				objectTransform.position=tmpVec;
				if(objectTransform.position.x>=pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x=pointToReach.x;
				    objectTransform.position=tmpVec;
				    endAnimPlayer=true;
				}
			    }
			    else {
				if(objectTransform.position.x>pointToReach.x) {
				    tmpVec=objectTransform.position;
				    tmpVec.x-=objectTransform.right.x*tmpDeltaMove;
				    objectTransform.position=tmpVec;
				    if(objectTransform.position.x<=pointToReach.x) {
					tmpVec=objectTransform.position;
					tmpVec.x=pointToReach.x;
					objectTransform.position=tmpVec;
					endAnimPlayer=true;
				    }
				}
				else endAnimPlayer=true;
			    }
			    if(cameraTransform.position.x<cameraLeftPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x+=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x>=cameraLeftPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraLeftPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else if(cameraTransform.position.x>cameraLeftPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x-=cameraTransform.right.x*tmpDeltaMove;
				cameraTransform.position=tmpVec;
				if(cameraTransform.position.x<=cameraLeftPoint.x) {
				    tmpVec=cameraTransform.position;
				    tmpVec.x=cameraLeftPoint.x;
				    cameraTransform.position=tmpVec;
				    endAnimCamera=true;
				}
			    }
			    else endAnimCamera=true;
			}
		    }
		}
		// END CHECK
		if(endAnimPlayer && endAnimCamera) {
		    // Clearing lastCrossGO lets the next crossing's trigger be handled even if the same
		    // object is hit again.
		    subState=NONE;
		    lastCrossGO=null;
		}
	    }
	    else if(subState==NEAR_GALLERY) {
		// Clearing this here lets the next gallery trigger be accepted.
		if(lastGalleryGO!=null) lastGalleryGO=null;
		// The runner is pulled to the centre lane at X_SPEED, 15 units per second, along its right
		// vector and clamped on arrival. This branch does not change subState itself; a later
		// trigger does.
		if(currentDir==DIR_UP) {
		    if(objectTransform.position.x>pointToReach.x) {
			tmpVec=objectTransform.position;
			tmpVec.x+=objectTransform.right.x*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.x<=pointToReach.x) {
			    tmpVec=objectTransform.position;
			    tmpVec.x=pointToReach.x;
			    objectTransform.position=tmpVec;
			}
		    }
		    else if(objectTransform.position.x<pointToReach.x) {
			tmpVec=objectTransform.position;
			tmpVec.x-=objectTransform.right.x*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.x>=pointToReach.x) {
			    tmpVec=objectTransform.position;
			    tmpVec.x=pointToReach.x;
			    objectTransform.position=tmpVec;
			}
		    }
		}
		else if(currentDir==DIR_DOWN) {
		    if(objectTransform.position.x<pointToReach.x) {
			tmpVec=objectTransform.position;
			tmpVec.x+=objectTransform.right.x*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.x>=pointToReach.x) {
			    tmpVec=objectTransform.position;
			    tmpVec.x=pointToReach.x;
			    objectTransform.position=tmpVec;
			}
		    }
		    else if(objectTransform.position.x>pointToReach.x) {
			tmpVec=objectTransform.position;
			tmpVec.x-=objectTransform.right.x*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.x<=pointToReach.x) {
			    tmpVec=objectTransform.position;
			    tmpVec.x=pointToReach.x;
			    objectTransform.position=tmpVec;
			}
		    }
		}
		else if(currentDir==DIR_RIGHT) {
		    if(objectTransform.position.z<pointToReach.z) {
			tmpVec=objectTransform.position;
			tmpVec.z+=objectTransform.right.z*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.z>=pointToReach.z) {
			    tmpVec=objectTransform.position;
			    tmpVec.z=pointToReach.z;
			    objectTransform.position=tmpVec;
			}
		    }
		    else if(objectTransform.position.z>pointToReach.z) {
			tmpVec=objectTransform.position;
			tmpVec.z-=objectTransform.right.z*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.z<=pointToReach.z) {
			    tmpVec=objectTransform.position;
			    tmpVec.z=pointToReach.z;
			    objectTransform.position=tmpVec;
			}
		    }
		}
		else if(currentDir==DIR_LEFT) {
		    if(objectTransform.position.z<pointToReach.z) {
			tmpVec=objectTransform.position;
			tmpVec.z-=objectTransform.right.z*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.z>=pointToReach.z) {
			    tmpVec=objectTransform.position;
			    tmpVec.z=pointToReach.z;
			    objectTransform.position=tmpVec;
			}
		    }
		    else if(objectTransform.position.z>pointToReach.z) {
			tmpVec=objectTransform.position;
			tmpVec.z+=objectTransform.right.z*X_SPEED*deltaTime;
			objectTransform.position=tmpVec;
			if(objectTransform.position.z<=pointToReach.z) {
			    tmpVec=objectTransform.position;
			    tmpVec.z=pointToReach.z;
			    objectTransform.position=tmpVec;
			}
		    }
		}
	    }
	    else if(subState==ON_GALLERY) {
		// Floor, apex and camera heights move toward their target at 6 units per second, or 9
		// while skating. Going from the base floor at 0 to -8.9 takes about 1.48 s at 6.
		var descentGalleryDelta=DESCENT_SPEED*deltaTime;
		if(enableInvincibility) descentGalleryDelta*=1.5f;
		// Descending lowers all three heights to the gallery values; otherwise they rise back to
		// the base values. Each is clamped between the two levels.
		if(descentGallery) {
		    if(minY>PLAYER_GALLERY_Y)
			minY=Mathf.Clamp(minY-descentGalleryDelta,PLAYER_GALLERY_Y,PLAYER_BASE_Y);
		    if(maxY>PLAYER_GALLERY_MAX_Y)
			maxY=Mathf.Clamp(maxY-descentGalleryDelta,PLAYER_GALLERY_MAX_Y,PLAYER_BASE_MAX_Y);
		    if(cameraTransform.position.y>CAMERA_GALLERY_Y) {
			tmpVec=cameraTransform.position;
			tmpVec.y=Mathf.Clamp(tmpVec.y-descentGalleryDelta,CAMERA_GALLERY_Y,CAMERA_BASE_Y);
			cameraTransform.position=tmpVec;
		    }
		    // The gallery phase ends only after the runner has left the gallery trigger and all
		    // three heights have arrived.
		    if(minY<=PLAYER_GALLERY_Y && maxY<=PLAYER_GALLERY_MAX_Y && cameraTransform.position.y<=CAMERA_GALLERY_Y && endGallery) {
			subState=NONE;
			endGallery=false;
		    }
		}
		else {
		    if(minY<PLAYER_BASE_Y)
			minY=Mathf.Clamp(minY+descentGalleryDelta,PLAYER_GALLERY_Y,PLAYER_BASE_Y);
		    if(maxY<PLAYER_BASE_MAX_Y)
			maxY=Mathf.Clamp(maxY+descentGalleryDelta,PLAYER_GALLERY_MAX_Y,PLAYER_BASE_MAX_Y);
		    if(cameraTransform.position.y<CAMERA_BASE_Y) {
			tmpVec=cameraTransform.position;
			tmpVec.y=Mathf.Clamp(tmpVec.y+descentGalleryDelta,CAMERA_GALLERY_Y,CAMERA_BASE_Y);
			cameraTransform.position=tmpVec;
		    }
		    if(minY>=PLAYER_BASE_Y && maxY>=PLAYER_BASE_MAX_Y && cameraTransform.position.y>=CAMERA_BASE_Y && endGallery) {
			subState=NONE;
			endGallery=false;
		    }
		}
	    }
	    if(upDownMoveBuffer[0]==NONE) {
		// Running clip by priority: plain run when no weapon and no skating, then shotgun,
		// chainsaw, and skating last. Footsteps restart only if silent, and skating stops them.
		if(!shotgunEnabled && !chainsawEnabled && !enableInvincibility) {
		    if(!animation.IsPlaying("Run")) {
			animation.CrossFade("Run",0.1f);
			if(LoopHandler.enableSound!=0 && footstepASource!=null && !footstepASource.isPlaying) footstepASource.Play();
		    }
		}
		else if(shotgunEnabled) {
		    if(!animation.IsPlaying("RunShotgun")) {
			animation.CrossFade("RunShotgun",0.1f);
			if(LoopHandler.enableSound!=0 && footstepASource!=null && !footstepASource.isPlaying) footstepASource.Play();
		    }
		}
		else if(chainsawEnabled) {
		    if(!animation.IsPlaying("RunChainsaw")) {
			animation.CrossFade("RunChainsaw",0.1f);
			if(LoopHandler.enableSound!=0 && footstepASource!=null && !footstepASource.isPlaying) footstepASource.Play();
		    }
		}
		else if(enableInvincibility) {
		    if(!animation.IsPlaying("Skating")) {
			animation.CrossFade("Skating",0.1f);
			if(LoopHandler.enableSound!=0 && footstepASource!=null && footstepASource.isPlaying) footstepASource.Stop();
		    }
		}
		// On a gallery the floor moves every frame, so the runner is held on minY while no jump or
		// slide is running.
		if(subState==ON_GALLERY) {
		    tmpVec=objectTransform.position;
		    tmpVec.y=minY;
		    objectTransform.position=tmpVec;
		}
	    }
	    else if(upDownMoveBuffer[0]==GO_DOWN) {
		// Set-up runs once per slide. jumpAcc starts at 0, so a slide begun in the air starts
		// falling from rest.
		if(startAction) {
		    startAction=false;
		    jumpAcc=0;
		    downTimer=0;
		    animation.Rewind("DashIn");
		    animation.Rewind("DashOut");
		    animation.Rewind("DashInShotgun");
		    animation.Rewind("DashOutShotgun");
		    animation.Rewind("DashInChainsaw");
		    animation.Rewind("DashOutChainsaw");
		    // On the floor the slide starts at once with a dash sound; in the air the jump clip
		    // plays until landing.
		    if(jumpState==ON_FLOOR) {
			if(!shotgunEnabled && !chainsawEnabled) animation.CrossFade("DashIn",0);
			else if(shotgunEnabled) animation.CrossFade("DashInShotgun",0);
			else if(chainsawEnabled) animation.CrossFade("DashInChainsaw",0);
			AudioManager.PlaySoundFX(AudioManager.PLAYER_DASH);
		    }
		    else {
			if(!shotgunEnabled && !chainsawEnabled) animation.CrossFade("Jump",0);
			else if(shotgunEnabled) animation.CrossFade("JumpShotgun",0);
			else if(chainsawEnabled) animation.CrossFade("JumpChainsaw",0);
		    }
		    if(LoopHandler.enableSound!=0 && footstepASource!=null && footstepASource.isPlaying) footstepASource.Stop();
		}
		// An airborne slide falls faster than a normal jump: jumpAcc falls at 12 per second to -3,
		// so after 0.25 s the runner descends at 36 units per second. The jump clip is held at its
		// falling pose.
		if(jumpState!=ON_FLOOR) {
		    if(!shotgunEnabled && !chainsawEnabled) animation["Jump"].normalizedTime=0.7f;
		    else if(shotgunEnabled) animation["JumpShotgun"].normalizedTime=0.7f;
		    else if(chainsawEnabled) animation["JumpChainsaw"].normalizedTime=0.7f;
		    jumpAcc=Mathf.Clamp(jumpAcc-deltaTime*12,-3,1);
		    tmpVec=objectTransform.position;
		    tmpVec.y+=Y_SPEED*jumpAcc*deltaTime;
		    objectTransform.position=tmpVec;
		    // On landing, a dash starts immediately and jumpState becomes ON_FLOOR, so the next
		    // frame continues as a floor slide with downTimer still 0.
		    if(objectTransform.position.y<=minY) {
			tmpVec=objectTransform.position;
			tmpVec.y=minY;
			objectTransform.position=tmpVec;
			jumpState=ON_FLOOR;
			AudioManager.PlaySoundFX(AudioManager.PLAYER_DASH);
			if(!shotgunEnabled && !chainsawEnabled)
			    animation.CrossFade("DashIn",0);
			else if(shotgunEnabled)
			    animation.CrossFade("DashInShotgun",0);
			else if(chainsawEnabled)
			    animation.CrossFade("DashInChainsaw",0);
			// A jump queued during the fall takes over slot 0 and replaces the slide.
			for(i=upDownMoveBuffer.Length-1;i>=0;i--) {
			    if(upDownMoveBuffer[i]==GO_UP) {
				upDownMoveBuffer[i]=NONE;
				upDownMoveBuffer[0]=GO_UP;
				startAction=true;
			    }
			}
		    }
		}
		else if(jumpState==ON_FLOOR) {
		    // A second slide queued behind this one is dropped.
		    if(upDownMoveBuffer[1]==GO_DOWN) upDownMoveBuffer[1]=NONE;
		    // A queued jump promotes into slot 0 and ends the slide; the GO_UP set-up then
		    // restores the standing hitbox.
		    for(i=upDownMoveBuffer.Length-1;i>=0;i--) {
			if(upDownMoveBuffer[i]==GO_UP) {
			    upDownMoveBuffer[i]=NONE;
			    upDownMoveBuffer[0]=GO_UP;
			    startAction=true;
			}
		    }
		    if(upDownMoveBuffer[0]==GO_DOWN) {
			// On the first floor frame the hitbox flattens to height 0.4 centred at 0.2 and
			// lengthens to 1.5 in depth; the standing shape is height 1.5 centred at 0.9 with
			// depth 0.4.
			if(downTimer==0) {
			    playerBoxCollider.center=new Vector3(playerBoxCollider.center.x,0.2f,playerBoxCollider.center.z);
			    playerBoxCollider.size=new Vector3(playerBoxCollider.size.x,0.4f,playerBoxCollider.size.z);
			    playerBoxCollider.size=new Vector3(playerBoxCollider.size.x,playerBoxCollider.size.y,1.5f);
			    dashParticles.enableEmission=true;
			}
			// On a gallery the sliding runner also follows the moving floor.
			if(subState==ON_GALLERY) {
			    tmpVec=objectTransform.position;
			    tmpVec.y=minY;
			    objectTransform.position=tmpVec;
			}
			// The slide lasts while no DashOut clip has started. After DOWN_ACTION_TTL (0.8 s), or
			// as soon as a lateral move begins, DashOut plays and the standing hitbox returns; the
			// slide is cleared once any DashOut clip is halfway through.
			if(animation["DashOut"].normalizedTime==0 && animation["DashOutChainsaw"].normalizedTime==0 && animation["DashOutShotgun"].normalizedTime==0) {
			    downTimer+=deltaTime;
			    if(downTimer>=DOWN_ACTION_TTL || rightLeftMoveBuffer[0]!=NONE) {
				if(!shotgunEnabled && !chainsawEnabled) animation.CrossFade("DashOut",0);
				else if(shotgunEnabled) animation.CrossFade("DashOutShotgun",0);
				else if(chainsawEnabled) animation.CrossFade("DashOutChainsaw",0);
				playerBoxCollider.center=new Vector3(playerBoxCollider.center.x,0.9f,playerBoxCollider.center.z);
				playerBoxCollider.size=new Vector3(playerBoxCollider.size.x,playerBoxCollider.size.y,0.4f);
				playerBoxCollider.size=new Vector3(playerBoxCollider.size.x,1.5f,playerBoxCollider.size.z);
				dashParticles.enableEmission=false;
			    }                 
			}
			else if(((animation["DashOut"].normalizedTime>=0.5f)
				 || (animation["DashOutChainsaw"].normalizedTime>=0.5f)
				 || (animation["DashOutShotgun"].normalizedTime>=0.5f))) {
			    // DashOut times are rewound at the next slide's set-up, so the zero test works
			    // again then.
			    upDownMoveBuffer[0]=NONE;
			}
		    }
		}
	    }
	    else if(upDownMoveBuffer[0]==GO_UP) {
		// Jump set-up: the standing hitbox is restored in case a slide was interrupted, dash
		// particles stop, and footsteps go silent.
		if(startAction) {
		    jumpState=JUMP_RISE;
		    startAction=false;
		    jumpAcc=1;
		    animation.Rewind("Jump");
		    animation.Rewind("JumpShotgun");
		    animation.Rewind("JumpChainsaw");
		    playerBoxCollider.center=new Vector3(playerBoxCollider.center.x,0.9f,playerBoxCollider.center.z);
		    playerBoxCollider.size=new Vector3(playerBoxCollider.size.x,playerBoxCollider.size.y,0.4f);
		    playerBoxCollider.size=new Vector3(playerBoxCollider.size.x,1.5f,playerBoxCollider.size.z);
		    dashParticles.enableEmission=false;
		    AudioManager.PlaySoundFX(AudioManager.PLAYER_JUMP);
		    if(LoopHandler.enableSound!=0 && footstepASource!=null && footstepASource.isPlaying) footstepASource.Stop();
		}
		// The rise is linear at 12 units per second, so reaching an apex 1.8 above the floor takes
		// 0.15 s. The jump clip is held at 0.3 during the rise.
		if(jumpState==JUMP_RISE) {
		    if(!shotgunEnabled && !chainsawEnabled) animation.CrossFade("Jump",0);
		    else if(shotgunEnabled) animation.CrossFade("JumpShotgun",0);
		    else if(chainsawEnabled) animation.CrossFade("JumpChainsaw",0);
		    tmpVec=objectTransform.position;
		    tmpVec.y+=Y_SPEED*jumpAcc*deltaTime;
		    objectTransform.position=tmpVec;
		    if(!shotgunEnabled && !chainsawEnabled) {
			if(animation["Jump"].normalizedTime>0.3f) animation["Jump"].normalizedTime=0.3f;
		    }
		    else if(shotgunEnabled) {
			if(animation["JumpShotgun"].normalizedTime>0.3f) animation["JumpShotgun"].normalizedTime=0.3f;
		    }
		    else if(chainsawEnabled) {
			if(animation["JumpChainsaw"].normalizedTime>0.3f) animation["JumpChainsaw"].normalizedTime=0.3f;
		    }
		    // Reaching maxY starts the fall with jumpAcc still 1, so the runner keeps rising
		    // briefly.
		    if(objectTransform.position.y>=maxY) {
			tmpVec=objectTransform.position;
			tmpVec.y=maxY;
			objectTransform.position=tmpVec;
			jumpState=JUMP_FALL;
		    }
		}
		else if(jumpState==JUMP_FALL) {
		    // jumpAcc falls at 8 per second to at most -2: the runner rises another 0.75 units
		    // over 0.125 s, then falls about 2.55 units in roughly 0.23 s, so a jump lasts about
		    // half a second.
		    jumpAcc=Mathf.Clamp(jumpAcc-deltaTime*8,-2,1);
		    tmpVec=objectTransform.position;
		    tmpVec.y+=Y_SPEED*jumpAcc*deltaTime;
		    objectTransform.position=tmpVec;
		    // A cap three units above the apex; from the fall's starting values the runner stays
		    // below it.
		    if(objectTransform.position.y>=maxY+3) {
			tmpVec=objectTransform.position;
			tmpVec.y=maxY+3;
			objectTransform.position=tmpVec;
		    }
		    if(!shotgunEnabled && !chainsawEnabled) {
			if(animation["Jump"].normalizedTime>0.7f) animation["Jump"].normalizedTime=0.7f;
		    }
		    else if(shotgunEnabled) {
			if(animation["JumpShotgun"].normalizedTime>0.7f) animation["JumpShotgun"].normalizedTime=0.7f;
		    }
		    else if(chainsawEnabled) {
			if(animation["JumpChainsaw"].normalizedTime>0.7f) animation["JumpChainsaw"].normalizedTime=0.7f;
		    }
		    // Landing clamps to the floor and clears slot 0; a jump queued in slot 1 then starts
		    // at once.
		    if(objectTransform.position.y<=minY) {
			tmpVec=objectTransform.position;
			tmpVec.y=minY;
			objectTransform.position=tmpVec;
			jumpState=ON_FLOOR;
			jumpAcc=1;
			upDownMoveBuffer[0]=NONE;
			for(i=1;i<upDownMoveBuffer.Length;i++) {
			    if(upDownMoveBuffer[i]==GO_UP) {
				upDownMoveBuffer[0]=GO_UP;
				upDownMoveBuffer[i]=NONE;
				startAction=true;
			    }
			}
		    }
		}
	    }
	    if(rightLeftMoveBuffer[0]==GO_RIGHT) {
		// Target choice happens on the first frame of a move. Heading UP, whose right is -x: from
		// the left lane the target is the centre, from the centre or right lane it is rightPoint.
		// Already on the right lane, no sound plays and the arrival test passes at once.
		if(startLateralMove) {
		    if(currentDir==DIR_UP) {
			if(objectTransform.position.x<centerPoint.x+DELTA_ERROR_2) pointToReach=rightPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.x>pointToReach.x+DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    if(currentDir==DIR_DOWN) {
			if(objectTransform.position.x>centerPoint.x-DELTA_ERROR_2) pointToReach=rightPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.x<pointToReach.x-DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    else if(currentDir==DIR_RIGHT) {
			if(objectTransform.position.z>centerPoint.z-DELTA_ERROR_2) pointToReach=rightPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.z<pointToReach.z-DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    else if(currentDir==DIR_LEFT) {
			if(objectTransform.position.z<centerPoint.z+DELTA_ERROR_2) pointToReach=rightPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.z>pointToReach.z+DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    startLateralMove=false;
		}
		// The runner moves along its right vector at X_SPEED, 15 units per second, so one lane
		// change of 2.8 units takes about 0.19 s.
		moveDone=false;
		if(currentDir==DIR_UP || currentDir==DIR_DOWN) {
		    tmpVec=objectTransform.position;
		    tmpVec.x+=objectTransform.right.x*X_SPEED*deltaTime;
		    objectTransform.position=tmpVec;
		    if((currentDir==DIR_UP && objectTransform.position.x<=pointToReach.x)
		       || (currentDir==DIR_DOWN && objectTransform.position.x>=pointToReach.x)) moveDone=true;
		}
		else if(currentDir==DIR_RIGHT || currentDir==DIR_LEFT) {
		    tmpVec=objectTransform.position;
		    tmpVec.z+=objectTransform.right.z*X_SPEED*deltaTime;
		    objectTransform.position=tmpVec;
		    if((currentDir==DIR_RIGHT && objectTransform.position.z>=pointToReach.z)
		       || (currentDir==DIR_LEFT && objectTransform.position.z<=pointToReach.z)) moveDone=true;
		}
		// On arrival both x and z snap to the target; this is only harmless because the
		// running-axis coordinate of every lane point follows the runner each frame.
		if(moveDone) {
		    tmpVec=objectTransform.position;
		    tmpVec.x=pointToReach.x;
		    objectTransform.position=tmpVec;
		    tmpVec=objectTransform.position;
		    tmpVec.z=pointToReach.z;
		    objectTransform.position=tmpVec;
		    startLateralMove=true;
		    // Scanning from the back clears slot 1 first: with [GO_RIGHT,GO_RIGHT] slot 0 keeps
		    // its move and the next frame starts the second lane change.
		    for(i=rightLeftMoveBuffer.Length-1;i>=0;i--) {
			if(rightLeftMoveBuffer[i]==GO_RIGHT) {
			    rightLeftMoveBuffer[i]=NONE;
			    break;
			}
		    }
		    // A slide queued during the move is promoted with its set-up. If slot 0 itself holds
		    // the slide, the two writes leave slot 0 NONE, which ends it.
		    for(i=upDownMoveBuffer.Length-1;i>=0;i--) {
			if(upDownMoveBuffer[i]==GO_DOWN) {
			    upDownMoveBuffer[0]=GO_DOWN;
			    upDownMoveBuffer[i]=NONE;
			    startAction=true;
			    break;
			}
		    }
		}
	    }
	    else if(rightLeftMoveBuffer[0]==GO_LEFT) {
		// Mirror of the right-move target choice: from the right lane the target is the centre,
		// otherwise leftPoint.
		if(startLateralMove) {
		    if(currentDir==DIR_UP) {
			if(objectTransform.position.x>centerPoint.x-DELTA_ERROR_2) pointToReach=leftPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.x<pointToReach.x-DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    else if(currentDir==DIR_DOWN) {
			if(objectTransform.position.x<centerPoint.x+DELTA_ERROR_2) pointToReach=leftPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.x>pointToReach.x+DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    else if(currentDir==DIR_RIGHT) {
			if(objectTransform.position.z<centerPoint.z+DELTA_ERROR_2) pointToReach=leftPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.z>pointToReach.z+DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    else if(currentDir==DIR_LEFT) {
			if(objectTransform.position.z>centerPoint.z-DELTA_ERROR_2) pointToReach=leftPoint;
			else pointToReach=centerPoint;
			if(objectTransform.position.z<pointToReach.z-DELTA_ERROR_2) AudioManager.PlaySoundFX(AudioManager.PLAYER_MOVE);
		    }
		    startLateralMove=false;
		}
		moveDone=false;
		if(currentDir==DIR_UP || currentDir==DIR_DOWN) {
		    tmpVec=objectTransform.position;
		    tmpVec.x-=objectTransform.right.x*X_SPEED*deltaTime;
		    objectTransform.position=tmpVec;
		    if((currentDir==DIR_UP && objectTransform.position.x>=pointToReach.x)
		       || (currentDir==DIR_DOWN && objectTransform.position.x<=pointToReach.x)) moveDone=true;
		}
		else if(currentDir==DIR_RIGHT || currentDir==DIR_LEFT) {
		    tmpVec=objectTransform.position;
		    tmpVec.z-=objectTransform.right.z*X_SPEED*deltaTime;
		    objectTransform.position=tmpVec;
		    if((currentDir==DIR_RIGHT && objectTransform.position.z<=pointToReach.z)
		       || (currentDir==DIR_LEFT && objectTransform.position.z>=pointToReach.z)) moveDone=true;
		}
		// Arrival handling is the same as for a right move.
		if(moveDone) {
		    tmpVec=objectTransform.position;
		    tmpVec.x=pointToReach.x;
		    objectTransform.position=tmpVec;
		    tmpVec=objectTransform.position;
		    tmpVec.z=pointToReach.z;
		    objectTransform.position=tmpVec;
		    startLateralMove=true;
		    for(i=rightLeftMoveBuffer.Length-1;i>=0;i--) {
			if(rightLeftMoveBuffer[i]==GO_LEFT) {
			    rightLeftMoveBuffer[i]=NONE;
			    break;
			}
		    }
		    for(i=upDownMoveBuffer.Length-1;i>=0;i--) {
			if(upDownMoveBuffer[i]==GO_DOWN) {
			    upDownMoveBuffer[0]=GO_DOWN;
			    upDownMoveBuffer[i]=NONE;
			    startAction=true;
			    break;
			}
		    }
		}
	    }
	    // MAGNET
	    Transform tmpTransform=null;
	    // Activation is detected by the effect object being inactive; the duration then comes from
	    // the upgrade level, 6 s at level 1 up to 16 s at level 6.
	    if(enableMagnet) {
		tmpTransform=magnetGO1.transform;
		if(!magnetGO1.activeSelf) {
		    magnetGO1.SetActive(true);
		    int tmpLevel=LoopHandler.magnetDurationLevel;
		    if(tmpLevel==1) magnetTTL=6.0f;
		    else if(tmpLevel==2) magnetTTL=8.0f;
		    else if(tmpLevel==3) magnetTTL=10.0f;
		    else if(tmpLevel==4) magnetTTL=12.0f;
		    else if(tmpLevel==5) magnetTTL=14.0f;
		    else if(tmpLevel==6) magnetTTL=16.0f;
		}
		// The ring spins at 400 degrees per second; the scale pulses between 1 and 1.5 and the
		// alpha between 0.1 and 0.4.
		tmpTransform.Rotate(0,400*deltaTime,0);
		var sc=1+Mathf.PingPong(Time.time*1.7f,0.5f);
		tmpVec=magnetGO2.transform.localScale;
		tmpVec.z=sc;
		magnetGO2.transform.localScale=tmpVec;
		tmpVec=magnetGO2.transform.localScale;
		tmpVec.y=sc;
		magnetGO2.transform.localScale=tmpVec;
		tmpVec=magnetGO2.transform.localScale;
		tmpVec.x=sc;
		magnetGO2.transform.localScale=tmpVec;
		colorMagnet.a=0.1f+Mathf.PingPong(Time.time*1.5f,0.3f);
		magnetGO2.renderer.material.SetColor("_TintColor",colorMagnet);
		magnetTimer+=deltaTime;
		// On expiry the flag is cleared; the branch below fades the effect out before hiding it.
		if(magnetTimer>=magnetTTL) {
		    magnetTimer=0;
		    enableMagnet=false;
		}
	    }
	    else if(magnetGO1.activeSelf) {
		// The fade runs at 0.6 per second, so from the peak alpha of 0.4 it takes under 0.7 s.
		tmpTransform=magnetGO1.transform;
		tmpTransform.Rotate(0,400*deltaTime,0);
		colorMagnet.a-=deltaTime*0.6f;
		magnetGO2.renderer.material.SetColor("_TintColor",colorMagnet);
		if(colorMagnet.a<=0) {
		    colorMagnet.a=0;
		    magnetGO1.SetActive(false);
		}
	    }
	    // INVINCIBILITY
	    if(enableInvincibility) {
		// On activation the skating duration comes from the upgrade level, 2 s at level 1 up to 7
		// s at level 6.
		if(!invincibilityGO.activeSelf) {
		    AudioManager.PlaySoundFX(AudioManager.PLAYER_INVINCIBILITY);
		    invincibilityGO.SetActive(true);
		    int tmpLevel=LoopHandler.invincibilityDurationLevel;
		    if(tmpLevel==1) invincibilityTTL=2.0f;
		    else if(tmpLevel==2) invincibilityTTL=3.0f;
		    else if(tmpLevel==3) invincibilityTTL=4.0f;
		    else if(tmpLevel==4) invincibilityTTL=5.0f;
		    else if(tmpLevel==5) invincibilityTTL=6.0f;
		    else if(tmpLevel==6) invincibilityTTL=7.0f;
		}
		colorInvincibility.a=0.1f+Mathf.PingPong(Time.time*2,0.5f);
		invincibilityGO.renderer.material.SetColor("_TintColor",colorInvincibility);
		// The texture scrolls at 3 per second and is wrapped back by 1 once past 1.
		tmpVec=new Vector2(invincibilityGO.renderer.material.mainTextureOffset.x,invincibilityGO.renderer.material.mainTextureOffset.y+(deltaTime*3));
		invincibilityGO.renderer.material.mainTextureOffset=tmpVec;
		if(invincibilityGO.renderer.material.mainTextureOffset.y>1) {
		    tmpVec=new Vector2(invincibilityGO.renderer.material.mainTextureOffset.x,invincibilityGO.renderer.material.mainTextureOffset.y-1);
		    invincibilityGO.renderer.material.mainTextureOffset=tmpVec;
		}
		// Vehicle immunity ends vehicleInvincibilityTTL into the effect, or at its end if that
		// comes first.
		invincibilityTimer+=deltaTime;
		if(invincibilityTimer>=invincibilityTTL) {
		    invincibilityTimer=0;
		    // On expiry the alpha is reset to 0.6 for the fade below, which takes 1.5 s at 0.4 per
		    // second. Zombie collisions check whether this object is active, so that immunity
		    // lasts through the fade as well.
		    colorInvincibility.a=0.6f;
		    invincibilityGO.renderer.material.SetColor("_TintColor",colorInvincibility);
		    enableInvincibility=false;
		    enableVehicleInvincibility=false;
		}
		else {
		    if(invincibilityTimer>=vehicleInvincibilityTTL) {
			enableVehicleInvincibility=false;
		    }
		}
	    }
	    else if(invincibilityGO.activeSelf) {
		colorInvincibility.a-=deltaTime*0.4f;
		invincibilityGO.renderer.material.SetColor("_TintColor",colorInvincibility);
		if(colorInvincibility.a<=0) {
		    colorInvincibility.a=0;
		    invincibilityGO.SetActive(false);
		}
		tmpVec=new Vector2(invincibilityGO.renderer.material.mainTextureOffset.x,invincibilityGO.renderer.material.mainTextureOffset.y+(deltaTime*3));
		invincibilityGO.renderer.material.mainTextureOffset=tmpVec;
		if(invincibilityGO.renderer.material.mainTextureOffset.y>1) {
		    tmpVec=new Vector2(invincibilityGO.renderer.material.mainTextureOffset.x,invincibilityGO.renderer.material.mainTextureOffset.y-1);
		    invincibilityGO.renderer.material.mainTextureOffset=tmpVec;
		}
	    }

	    // Outside turns the runner advances only along the running axis, and the camera follows on
	    // that axis.
	    if(subState!=ON_CROSS) {
		// Object forward
		currentSpeed=Z_SPEED*zAccelerationFactor;
		if(currentDir==DIR_UP || currentDir==DIR_DOWN) {
		    tmpVec=objectTransform.position;
		    tmpVec.z+=objectTransform.forward.z*currentSpeed*deltaTime;
		    objectTransform.position=tmpVec;
		    // If the camera has fallen more than the follow distance behind, it closes in at 1.2
		    // times the runner's speed (3 units per second faster at speed 15) and snaps to
		    // exactly the follow distance when the gap drops below it; otherwise it is pinned
		    // there.
		    if(Mathf.Abs(objectTransform.position.z-cameraTransform.position.z)>CAMERA_DIST_FROM_PLAYER) {
			tmpVec=cameraTransform.position;
			tmpVec.z+=objectTransform.forward.z*currentSpeed*(1.2f)*deltaTime;
			cameraTransform.position=tmpVec;
			if(Mathf.Abs(objectTransform.position.z-cameraTransform.position.z)<CAMERA_DIST_FROM_PLAYER) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z=objectTransform.position.z-objectTransform.forward.z*CAMERA_DIST_FROM_PLAYER;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else {
			tmpVec=cameraTransform.position;
			tmpVec.z=objectTransform.position.z-objectTransform.forward.z*CAMERA_DIST_FROM_PLAYER;
			cameraTransform.position=tmpVec;
		    }
		}
		else if(currentDir==DIR_RIGHT || currentDir==DIR_LEFT) {
		    tmpVec=objectTransform.position;
		    tmpVec.x+=objectTransform.forward.x*currentSpeed*deltaTime;
		    objectTransform.position=tmpVec;
		    if(Mathf.Abs(objectTransform.position.x-cameraTransform.position.x)>CAMERA_DIST_FROM_PLAYER) {
			tmpVec=cameraTransform.position;
			tmpVec.x+=objectTransform.forward.x*currentSpeed*(1.2f)*deltaTime;
			cameraTransform.position=tmpVec;
			if(Mathf.Abs(objectTransform.position.x-cameraTransform.position.x)<CAMERA_DIST_FROM_PLAYER) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x=objectTransform.position.x-objectTransform.forward.x*CAMERA_DIST_FROM_PLAYER;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else {
			tmpVec=cameraTransform.position;
			tmpVec.x=objectTransform.position.x-objectTransform.forward.x*CAMERA_DIST_FROM_PLAYER;
			cameraTransform.position=tmpVec;
		    }
		}
		// Sideways, the camera eases toward the side point matching the runner's target lane at
		// CAMERA_X_SPEED, 8 units per second, and is clamped at that point; for the centre lane it
		// approaches from whichever side it is on.
		if(currentDir==DIR_UP) {
		    // For UP/DOWN only x is compared. For RIGHT/LEFT the whole vectors are compared
		    // below, which matches only because the running-axis coordinate of all lane points
		    // and pointToReach is kept equal every frame.
		    if(pointToReach.x==rightPoint.x) {
			tmpVec=cameraTransform.position;
			tmpVec.x+=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.x<=cameraRightPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x=cameraRightPoint.x;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach.x==leftPoint.x) {
			tmpVec=cameraTransform.position;
			tmpVec.x-=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.x>=cameraLeftPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x=cameraLeftPoint.x;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach.x==centerPoint.x) {
			if(cameraTransform.position.x>cameraCenterPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x+=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.x<=cameraCenterPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x=cameraCenterPoint.x;
				cameraTransform.position=tmpVec;
			    }
			}
			else if(cameraTransform.position.x<cameraCenterPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x-=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.x>=cameraCenterPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x=cameraCenterPoint.x;
				cameraTransform.position=tmpVec;
			    }
			}
		    }
		}
		else if(currentDir==DIR_DOWN) {
		    if(pointToReach.x==rightPoint.x) {
			tmpVec=cameraTransform.position;
			tmpVec.x+=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.x>=cameraRightPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x=cameraRightPoint.x;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach.x==leftPoint.x) {
			tmpVec=cameraTransform.position;
			tmpVec.x-=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.x<=cameraLeftPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x=cameraLeftPoint.x;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach.x==centerPoint.x) {
			if(cameraTransform.position.x<cameraCenterPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x+=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.x>=cameraCenterPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x=cameraCenterPoint.x;
				cameraTransform.position=tmpVec;
			    }
			}
			else if(cameraTransform.position.x>cameraCenterPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x-=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.x<=cameraCenterPoint.x) {
				tmpVec=cameraTransform.position;
				tmpVec.x=cameraCenterPoint.x;
				cameraTransform.position=tmpVec;
			    }
			}
		    }
		}
		else if(currentDir==DIR_RIGHT) {
		    // Heading RIGHT the camera's right vector is world +z, so adding right.z moves it
		    // toward cameraRightPoint.
		    if(pointToReach==rightPoint) {
			tmpVec=cameraTransform.position;
			tmpVec.z+=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.z>=cameraRightPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z=cameraRightPoint.z;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach==leftPoint) {
			tmpVec=cameraTransform.position;
			tmpVec.z-=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.z<=cameraLeftPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z=cameraLeftPoint.z;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach==centerPoint) {
			if(cameraTransform.position.z>cameraCenterPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z-=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.z<=cameraCenterPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z=cameraCenterPoint.z;
				cameraTransform.position=tmpVec;
			    }
			}
			else if(cameraTransform.position.z<cameraCenterPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z+=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.z>=cameraCenterPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z=cameraCenterPoint.z;
				cameraTransform.position=tmpVec;
			    }
			}
		    }
		}
		else if(currentDir==DIR_LEFT) {
		    if(pointToReach==rightPoint) {
			tmpVec=cameraTransform.position;
			tmpVec.z+=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.z<=cameraRightPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z=cameraRightPoint.z;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach==leftPoint) {
			tmpVec=cameraTransform.position;
			tmpVec.z-=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.z>=cameraLeftPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z=cameraLeftPoint.z;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else if(pointToReach==centerPoint) {
			if(cameraTransform.position.z>cameraCenterPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z+=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.z<=cameraCenterPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z=cameraCenterPoint.z;
				cameraTransform.position=tmpVec;
			    }
			}
			else if(cameraTransform.position.z<cameraCenterPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z-=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.z>=cameraCenterPoint.z) {
				tmpVec=cameraTransform.position;
				tmpVec.z=cameraCenterPoint.z;
				cameraTransform.position=tmpVec;
			    }
			}
		    }
		}
	    }
	    // Lane points follow the player along the running axis
	    if(currentDir==DIR_UP || currentDir==DIR_DOWN) {
		// The test in the turn alignment, the lateral arrival snap and the vector equality checks
		// for RIGHT and LEFT all rely on these four points sharing the runner's running-axis
		// coordinate.
		centerPoint.z=rightPoint.z=leftPoint.z=pointToReach.z=objectTransform.position.z;
		cameraCenterPoint.z=cameraRightPoint.z=cameraLeftPoint.z=centerPoint.z-objectTransform.forward.z*CAMERA_DIST_FROM_PLAYER;
	    }
	    else if(currentDir==DIR_RIGHT || currentDir==DIR_LEFT) {
		centerPoint.x=rightPoint.x=leftPoint.x=pointToReach.x=objectTransform.position.x;
		cameraCenterPoint.x=cameraRightPoint.x=cameraLeftPoint.x=centerPoint.x-objectTransform.forward.x*CAMERA_DIST_FROM_PLAYER;
	    }
	    // FX bonus
	    if(fxBonusParticles.enableEmission) {
		fxBonusParticlesTimer+=deltaTime;
		if(fxBonusParticlesTimer>=FX_BONUS_TTL) {
		    fxBonusParticles.enableEmission=false;
		}
	    }
	    // Player Shadow
	    if(subState!=ON_GALLERY) {
		// Off gallery the shadow stays just above the floor level, and does not rise with jumps.
		if(descentGallery) {
		    tmpVec=playerShadowTransform.position;
		    tmpVec.y=PLAYER_GALLERY_Y+0.05f;
		    playerShadowTransform.position=tmpVec;
		}
		else {
		    tmpVec=playerShadowTransform.position;
		    tmpVec.y=PLAYER_BASE_Y+0.05f;
		    playerShadowTransform.position=tmpVec;
		}
	    }
	    else if(subState==ON_GALLERY) {
		// On a gallery the shadow follows the runner's height while the floor moves.
		tmpVec=playerShadowTransform.position;
		tmpVec.y=objectTransform.position.y+0.05f;
		playerShadowTransform.position=tmpVec;
	    }
	}
	else if(state==DEAD) {
	    // FX shot
	    if(fxShotGO.activeSelf) {
		// After death the effects that were showing finish their fades, and the camera and sounds
		// are brought to rest.
		shotgunFxTimer+=deltaTime;
		if(shotgunFxTimer>=0.07f) {
		    shotgunFxTimer=0;
		    fxShotGO.transform.Rotate(0,0,Random.Range(0,360f));
		    fxShotGO.SetActive(false);
		}
	    }
	    // INVINCIBILITY
	    if(invincibilityGO.activeSelf) {
		// The skating effect fades at 0.5 per second here.
		colorInvincibility.a-=deltaTime*0.5f;
		invincibilityGO.renderer.material.SetColor("_TintColor",colorInvincibility);
		if(colorInvincibility.a<=0) {
		    colorInvincibility.a=0;
		    invincibilityGO.SetActive(false);
		}
		tmpVec=new Vector2(invincibilityGO.renderer.material.mainTextureOffset.x,invincibilityGO.renderer.material.mainTextureOffset.y+(deltaTime*3));
		invincibilityGO.renderer.material.mainTextureOffset=tmpVec;
		if(invincibilityGO.renderer.material.mainTextureOffset.y>1) {
		    tmpVec=new Vector2(invincibilityGO.renderer.material.mainTextureOffset.x,invincibilityGO.renderer.material.mainTextureOffset.y-1);
		    invincibilityGO.renderer.material.mainTextureOffset=tmpVec;
		}
	    }
	    // MAGNET
	    if(magnetGO1.activeSelf) {
		// The magnet stays over the runner's last x and z while it fades at 0.6 per second.
		tmpVec=magnetGO1.transform.position;
		tmpVec.x=objectTransform.position.x;
		magnetGO1.transform.position=tmpVec;
		tmpVec=magnetGO1.transform.position;
		tmpVec.z=objectTransform.position.z;
		magnetGO1.transform.position=tmpVec;
		magnetGO1.transform.Rotate(0,0,400*deltaTime);
		colorMagnet.a-=deltaTime*0.6f;
		magnetGO2.renderer.material.SetColor("_TintColor",colorMagnet);
		if(colorMagnet.a<=0) {
		    colorMagnet.a=0;
		    magnetGO1.SetActive(false);
		}
	    }

	    // FX bonus
	    if(fxBonusParticles.enableEmission) fxBonusParticles.enableEmission=false;
	    // Dash Particles
	    if(dashParticles.enableEmission) dashParticles.enableEmission=false;
	    // Camera correction (helmet)
	    if(enableLifeUp==true) {
		// With a helmet, the camera slides back to the centre lane at 8 units per second and
		// clears waitForCamReposition when it arrives, or at once if it is already there.
		if(currentDir==DIR_UP) {
		    if(cameraTransform.position.x>cameraCenterPoint.x) {
			tmpVec=cameraTransform.position;
			tmpVec.x+=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.x<=cameraCenterPoint.x) {
			    waitForCamReposition=false;
			    tmpVec=cameraTransform.position;
			    tmpVec.x=cameraCenterPoint.x;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else {
			if(cameraTransform.position.x<cameraCenterPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x-=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.x>=cameraCenterPoint.x) {
				waitForCamReposition=false;
				tmpVec=cameraTransform.position;
				tmpVec.x=cameraCenterPoint.x;
				cameraTransform.position=tmpVec;
			    }
			}
			else waitForCamReposition=false;
		    }
		}
		else if(currentDir==DIR_DOWN) {
		    if(cameraTransform.position.x<cameraCenterPoint.x) {
			tmpVec=cameraTransform.position;
			tmpVec.x+=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.x>=cameraCenterPoint.x) {
			    waitForCamReposition=false;
			    tmpVec=cameraTransform.position;
			    tmpVec.x=cameraCenterPoint.x;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else {
			if(cameraTransform.position.x>cameraCenterPoint.x) {
			    tmpVec=cameraTransform.position;
			    tmpVec.x-=cameraTransform.right.x*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.x<=cameraCenterPoint.x) {
				waitForCamReposition=false;
				tmpVec=cameraTransform.position;
				tmpVec.x=cameraCenterPoint.x;
				cameraTransform.position=tmpVec;
			    }
			}
			else waitForCamReposition=false;
		    }
		}
		else if(currentDir==DIR_RIGHT) {
		    if(cameraTransform.position.z>cameraCenterPoint.z) {
			tmpVec=cameraTransform.position;
			tmpVec.z-=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.z<=cameraCenterPoint.z) {
			    waitForCamReposition=false;
			    tmpVec=cameraTransform.position;
			    tmpVec.z=cameraCenterPoint.z;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else {
			if(cameraTransform.position.z<cameraCenterPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z+=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.z>=cameraCenterPoint.z) {
				waitForCamReposition=false;
				tmpVec=cameraTransform.position;
				tmpVec.z=cameraCenterPoint.z;
				cameraTransform.position=tmpVec;
			    }
			}
			else waitForCamReposition=false;
		    }
		}
		else if(currentDir==DIR_LEFT) {
		    if(cameraTransform.position.z>cameraCenterPoint.z) {
			tmpVec=cameraTransform.position;
			tmpVec.z+=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			cameraTransform.position=tmpVec;
			if(cameraTransform.position.z<=cameraCenterPoint.z) {
			    waitForCamReposition=false;
			    tmpVec=cameraTransform.position;
			    tmpVec.z=cameraCenterPoint.z;
			    cameraTransform.position=tmpVec;
			}
		    }
		    else {
			if(cameraTransform.position.z<cameraCenterPoint.z) {
			    tmpVec=cameraTransform.position;
			    tmpVec.z-=cameraTransform.right.z*CAMERA_X_SPEED*deltaTime;
			    cameraTransform.position=tmpVec;
			    if(cameraTransform.position.z>=cameraCenterPoint.z) {
				waitForCamReposition=false;
				tmpVec=cameraTransform.position;
				tmpVec.z=cameraCenterPoint.z;
				cameraTransform.position=tmpVec;
			    }
			}
			else waitForCamReposition=false;
		    }
		}
	    }
	    else {
		// Without a helmet, game over is requested on every frame once the skating and magnet
		// effects have finished fading.
		if(!invincibilityGO.activeSelf && !magnetGO1.activeSelf) LoopHandler.needGameOverState=true;
	    }
	    // SFX
	    if(LoopHandler.enableSound!=0 && chainsawASource!=null && chainsawASource.isPlaying) {
		// Sounds fade at 0.75 per second, about 1.33 s from full volume; volume is reset to 1
		// after stopping so the next play starts at full volume.
		chainsawASource.volume-=deltaTime*0.75f;
		if(chainsawASource.volume<=0) {
		    chainsawASource.volume=1;
		    chainsawASource.Stop();
		}
	    }
	    if(LoopHandler.enableSound!=0 && footstepASource!=null && footstepASource.isPlaying) {
		footstepASource.volume-=deltaTime*0.75f;
		if(footstepASource.volume<=0) {
		    footstepASource.volume=1;
		    footstepASource.Stop();
		}
	    }
	}
    }
    public virtual void OnDestroy() {
	// Removes the ragdoll created at death and the magnet effect object, then calls the unload
	// hook.
	if(ragdollTransform!=null) Destroy(ragdollTransform.gameObject);
	if(magnetGO1!=null) Destroy(magnetGO1);
	UnloadInGameAssets();
    }
    public virtual void OnTriggerEnter(Collider other){
	// Triggers are handled only before death; after the death sequence the runner's collider is
	// destroyed.
	if(state==BORN || state==LIVE) {
	    // LAYER CHECK
	    var layer=other.gameObject.layer;
	    // ENEMY_01 is ignored while skating and while the skating effect is still fading.
	    if(layer==StageHandler.ENEMY_01) {
		if(!invincibilityGO.activeSelf && !enableInvincibility) {
		    // ZOMBIE CHECK
		    if(other.gameObject.tag==StageHandler.ZOMBIE) {
			// A zombie touched while the chainsaw is on and no move is running does not kill the
			// runner.
			if(chainsawEnabled && rightLeftMoveBuffer[0]==NONE && upDownMoveBuffer[0]==NONE) return;
			// Death sequence: a ragdoll is spawned at the runner's pose under the same parent,
			// cause and speed are recorded, the collider is destroyed so no further triggers
			// arrive, and every runner visual is hidden.
			ragdollTransform=(Transform)Instantiate(ragdollPrefab,objectTransform.position,objectTransform.rotation);
			ragdollTransform.parent=objectTransform.parent;
			state=DEAD;
			causeOfDeath=ZOMBIE;
			lastSpeed=currentSpeed;
			Destroy(collider);
			playerShadowTransform.gameObject.SetActive(false);
			hairGO.SetActive(false);
			helmetGO.SetActive(false);
			skateGO.SetActive(false);
			chainsawGO.SetActive(false);
			shotgunGO.SetActive(false);
			playerSkinnedGO.SetActive(false);
			AudioManager.PlaySoundFX(AudioManager.OBSTACLE_HIT);
		    }
		    else {
			// For other ENEMY_01 objects: an ElementHandler not in its DEAD state kills as ZOMBIE,
			// no ElementHandler kills as VEHICLE, and one in the DEAD state is passed through. &&
			// binds tighter than ||, so the test reads as intended by these three cases.
			ElementHandler elementHandlerZombieCorpse=(ElementHandler)other.gameObject.GetComponent(typeof(ElementHandler));
			if(elementHandlerZombieCorpse!=null && elementHandlerZombieCorpse.state!=ElementHandler.DEAD
			   || elementHandlerZombieCorpse==null) {
			    ragdollTransform=(Transform)Instantiate(ragdollPrefab,objectTransform.position,objectTransform.rotation);
			    ragdollTransform.parent=objectTransform.parent;
			    state=DEAD;
			    if(elementHandlerZombieCorpse!=null) causeOfDeath=ZOMBIE;
			    else causeOfDeath=VEHICLE;
			    lastSpeed=currentSpeed;
			    Destroy(collider);
			    playerShadowTransform.gameObject.SetActive(false);
			    hairGO.SetActive(false);
			    helmetGO.SetActive(false);
			    skateGO.SetActive(false);
			    chainsawGO.SetActive(false);
			    shotgunGO.SetActive(false);
			    playerSkinnedGO.SetActive(false);
			    AudioManager.PlaySoundFX(AudioManager.OBSTACLE_HIT);
			}
		    }
		}
	    }
	    else if(layer==StageHandler.ENEMY_02) {
		// ENEMY_02 is blocked only by vehicle immunity, which lasts at most the first 2 s of
		// skating.
		if(!enableVehicleInvincibility) {
		    ragdollTransform=(Transform)Instantiate(ragdollPrefab,objectTransform.position,objectTransform.rotation);
		    ragdollTransform.parent=objectTransform.parent;
		    state=DEAD;
		    causeOfDeath=VEHICLE;
		    lastSpeed=currentSpeed;
		    Destroy(collider);
		    playerShadowTransform.gameObject.SetActive(false);
		    hairGO.SetActive(false);
		    helmetGO.SetActive(false);
		    skateGO.SetActive(false);
		    chainsawGO.SetActive(false);
		    shotgunGO.SetActive(false);
		    playerSkinnedGO.SetActive(false);
		    AudioManager.PlaySoundFX(AudioManager.OBSTACLE_HIT);
		}
	    }
	    else if(layer==StageHandler.CROSS && firstCross) {
		// A repeated enter from the same trigger object is ignored.
		if(lastCrossGO==other.gameObject) return;
		lastCrossGO=other.gameObject;
		endRotPlayer=false;
		endRotCamera=false;
		endAnimPlayer=false;
		endAnimCamera=false;
		firstCross=false;
		// The heading changes only if no lateral move is running; otherwise lastDir is set equal
		// to currentDir and the runner continues straight.
		if(rightLeftMoveBuffer[0]==NONE) {
		    subState=ON_CROSS;
		    if(LoopHandler.devicePlatform!=LoopHandler.PLATFORM_DESKTOP) {
			currentFingerId=-1;
			touchAction=false;
			startTouchPos.x=startTouchPos.y=0;
			endTouchPos.x=endTouchPos.y=0;
		    }
		    // The lane decides the turn, with a tolerance of DELTA_ERROR. Heading UP with the
		    // centre at x 0, a runner at -2.8 is below -1 and turns RIGHT, one at 2.8 turns LEFT,
		    // and one near 0 goes straight and leaves turn mode at once.
		    if(currentDir==DIR_UP) {
			if(objectTransform.position.x<(centerPoint.x-DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_RIGHT;
			    // The parent of the crossing trigger gives the crossing's position, published for
			    // other classes.
			    currentCrossPos=other.transform.parent.position;
			}
			else if(objectTransform.position.x>(centerPoint.x+DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_LEFT;
			    currentCrossPos=other.transform.parent.position;
			}
			else {
			    lastDir=currentDir;
			    currentDir=DIR_UP;
			    subState=NONE;
			}
		    }
		    else if(currentDir==DIR_DOWN) {
			if(objectTransform.position.x>(centerPoint.x+DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_LEFT;
			    currentCrossPos=other.transform.parent.position;
			}
			else if(objectTransform.position.x<(centerPoint.x-DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_RIGHT;
			    currentCrossPos=other.transform.parent.position;
			}
			else {
			    lastDir=currentDir;
			    currentDir=DIR_DOWN;
			    subState=NONE;
			}
		    }
		    else if(currentDir==DIR_RIGHT) {
			if(objectTransform.position.z>(centerPoint.z+DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_DOWN;
			    currentCrossPos=other.transform.parent.position;
			}
			else if(objectTransform.position.z<(centerPoint.z-DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_UP;
			    currentCrossPos=other.transform.parent.position;
			}
			else {
			    lastDir=currentDir;
			    currentDir=DIR_RIGHT;
			    subState=NONE;
			}
		    }
		    else if(currentDir==DIR_LEFT) {
			if(objectTransform.position.z<(centerPoint.z-DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_UP;
			    currentCrossPos=other.transform.parent.position;
			}
			else if(objectTransform.position.z>(centerPoint.z+DELTA_ERROR)) {
			    isDirChanged=true;
			    lastDir=currentDir;
			    currentDir=DIR_DOWN;
			    currentCrossPos=other.transform.parent.position;
			}
			else {
			    lastDir=currentDir;
			    currentDir=DIR_LEFT;
			    subState=NONE;
			}
		    }
		}
		else lastDir=currentDir;
	    }
	    else if(layer==StageHandler.CROSS && !firstCross) {
		// The second trigger of a crossing: it re-arms the first-trigger handling for the next
		// crossing and, after a turn, rebuilds the lanes.
		if(lastCrossGO==other.gameObject) return;
		lastCrossGO=other.gameObject;
		firstCross=true;
		// Check important points
		if(currentDir==DIR_UP) {
		    // Lane points are rebuilt around this trigger for the new heading, with the runner's
		    // right side chosen by its yaw; the camera targets sit the follow distance behind
		    // along the camera's forward and 1.96 to each side.
		    if(lastDir!=currentDir) {
			centerPoint.x=other.gameObject.transform.position.x;
			centerPoint.y=other.gameObject.transform.position.y;
			centerPoint.z=other.gameObject.transform.position.z;
			rightPoint.x=other.gameObject.transform.position.x-LANE_HALF_WIDTH;
			rightPoint.y=other.gameObject.transform.position.y;
			rightPoint.z=other.gameObject.transform.position.z;
			leftPoint.x=other.gameObject.transform.position.x+LANE_HALF_WIDTH;
			leftPoint.y=other.gameObject.transform.position.y;
			leftPoint.z=other.gameObject.transform.position.z;
			cameraCenterPoint.x=centerPoint.x;
			cameraCenterPoint.z=centerPoint.z-cameraTransform.forward.z*CAMERA_DIST_FROM_PLAYER;
			cameraRightPoint.x=cameraCenterPoint.x-LANE_HALF_WIDTH_CAMERA;
			cameraRightPoint.z=cameraCenterPoint.z;
			cameraLeftPoint.x=cameraCenterPoint.x+LANE_HALF_WIDTH_CAMERA;
			cameraLeftPoint.z=cameraCenterPoint.z;
		    }
		    // Turning UP from RIGHT puts the runner in the new left lane, and from LEFT in the new
		    // right lane; going straight leaves pointToReach unchanged.
		    if(lastDir==DIR_RIGHT) {
			pointToReach=leftPoint;
		    }
		    else if(lastDir==DIR_LEFT) {
			pointToReach=rightPoint;
		    }
		}
		else if(currentDir==DIR_DOWN) {
		    if(lastDir!=currentDir) {
			centerPoint.x=other.gameObject.transform.position.x;
			centerPoint.y=other.gameObject.transform.position.y;
			centerPoint.z=other.gameObject.transform.position.z;
			rightPoint.x=other.gameObject.transform.position.x+LANE_HALF_WIDTH;
			rightPoint.y=other.gameObject.transform.position.y;
			rightPoint.z=other.gameObject.transform.position.z;
			leftPoint.x=other.gameObject.transform.position.x-LANE_HALF_WIDTH;
			leftPoint.y=other.gameObject.transform.position.y;
			leftPoint.z=other.gameObject.transform.position.z;
			cameraCenterPoint.x=centerPoint.x;
			cameraCenterPoint.z=centerPoint.z-cameraTransform.forward.z*CAMERA_DIST_FROM_PLAYER;
			cameraRightPoint.x=cameraCenterPoint.x+LANE_HALF_WIDTH_CAMERA;
			cameraRightPoint.z=cameraCenterPoint.z;
			cameraLeftPoint.x=cameraCenterPoint.x-LANE_HALF_WIDTH_CAMERA;
			cameraLeftPoint.z=cameraCenterPoint.z;
		    }
		    if(lastDir==DIR_RIGHT) {
			pointToReach=rightPoint;
		    }
		    else if(lastDir==DIR_LEFT) {
			pointToReach=leftPoint;
		    }
		}
		else if(currentDir==DIR_RIGHT) {
		    // Heading RIGHT the runner's right is world +z, so rightPoint is at z+2.8; heading
		    // LEFT it is -z.
		    if(lastDir!=currentDir) {
			centerPoint.x=other.gameObject.transform.position.x;
			centerPoint.y=other.gameObject.transform.position.y;
			centerPoint.z=other.gameObject.transform.position.z;
			rightPoint.x=other.gameObject.transform.position.x;
			rightPoint.y=other.gameObject.transform.position.y;
			rightPoint.z=other.gameObject.transform.position.z+LANE_HALF_WIDTH;
			leftPoint.x=other.gameObject.transform.position.x;
			leftPoint.y=other.gameObject.transform.position.y;
			leftPoint.z=other.gameObject.transform.position.z-LANE_HALF_WIDTH;
			cameraCenterPoint.x=centerPoint.x-cameraTransform.forward.x*CAMERA_DIST_FROM_PLAYER;
			cameraCenterPoint.z=centerPoint.z;
			cameraRightPoint.x=cameraCenterPoint.x;
			cameraRightPoint.z=cameraCenterPoint.z+LANE_HALF_WIDTH_CAMERA;
			cameraLeftPoint.x=cameraCenterPoint.x;
			cameraLeftPoint.z=cameraCenterPoint.z-LANE_HALF_WIDTH_CAMERA;
			// Turning RIGHT from UP lands in the right lane, from DOWN in the left lane.
			if(lastDir==DIR_UP) pointToReach=rightPoint;
			else if(lastDir==DIR_DOWN) pointToReach=leftPoint;
		    }
		}
		else if(currentDir==DIR_LEFT) {
		    if(lastDir!=currentDir) {
			centerPoint.x=other.gameObject.transform.position.x;
			centerPoint.y=other.gameObject.transform.position.y;
			centerPoint.z=other.gameObject.transform.position.z;
			rightPoint.x=other.gameObject.transform.position.x;
			rightPoint.y=other.gameObject.transform.position.y;
			rightPoint.z=other.gameObject.transform.position.z-LANE_HALF_WIDTH;
			leftPoint.x=other.gameObject.transform.position.x;
			leftPoint.y=other.gameObject.transform.position.y;
			leftPoint.z=other.gameObject.transform.position.z+LANE_HALF_WIDTH;
			cameraCenterPoint.x=centerPoint.x-cameraTransform.forward.x*CAMERA_DIST_FROM_PLAYER;
			cameraCenterPoint.z=centerPoint.z;
			cameraRightPoint.x=cameraCenterPoint.x;
			cameraRightPoint.z=cameraCenterPoint.z-LANE_HALF_WIDTH_CAMERA;
			cameraLeftPoint.x=cameraCenterPoint.x;
			cameraLeftPoint.z=cameraCenterPoint.z+LANE_HALF_WIDTH_CAMERA;
		    }
		    if(lastDir==DIR_UP) pointToReach=leftPoint;
		    else if(lastDir==DIR_DOWN) pointToReach=rightPoint;
		}
	    }
	    else if(layer==StageHandler.NEAR_GALLERY && subState!=ON_GALLERY) {
		// Approaching a gallery cancels the touch gesture and all lateral input, drops a queued
		// vertical move, and steers to the centre lane. A jump or slide in slot 0 finishes
		// normally, and a pending set-up is cancelled only if slot 0 is empty.
		if(LoopHandler.devicePlatform!=LoopHandler.PLATFORM_DESKTOP) {
		    currentFingerId=-1;
		    touchAction=false;
		    startTouchPos.x=startTouchPos.y=0;
		    endTouchPos.x=endTouchPos.y=0;
		}
		pointToReach=centerPoint;
		subState=NEAR_GALLERY;
		rightLeftMoveBuffer[0]=rightLeftMoveBuffer[1]=NONE;
		upDownMoveBuffer[1]=NONE;
		if(upDownMoveBuffer[0]==NONE) startAction=false;
		startLateralMove=true;
	    }
	    else if(layer==StageHandler.GALLERY && !descentGallery) {
		// The first gallery trigger starts the descent and snaps the runner's x and z to 11 units
		// behind the trigger along its forward, keeping its height.
		if(lastGalleryGO==other.gameObject) return;
		lastGalleryGO=other.gameObject;
		subState=ON_GALLERY;
		descentGallery=true;
		tmpVec=other.gameObject.transform.position-objectTransform.forward*11;
		objectTransform.position=new Vector3(tmpVec.x,objectTransform.position.y,tmpVec.z);
	    }
	    else if(layer==StageHandler.GALLERY && descentGallery) {
		// The next gallery trigger starts the climb, snapping to 14.25 units behind that trigger.
		if(lastGalleryGO==other.gameObject) return;
		lastGalleryGO=other.gameObject;
		subState=ON_GALLERY;
		descentGallery=false;
		tmpVec=other.gameObject.transform.position-objectTransform.forward*14.25f;
		objectTransform.position=new Vector3(tmpVec.x,objectTransform.position.y,tmpVec.z);
	    }
	    else if(layer==StageHandler.BONUS_COIN || layer==StageHandler.BONUS_STAR) {
		// Each coin or star restarts the particle window, so pickups in a row keep the particles
		// running.
		fxBonusParticlesTimer=0;
		if(fxBonusParticles.enableEmission==false)
		    fxBonusParticles.enableEmission=true;
	    }
	    else if(layer==StageHandler.END_OF_ENV) {
		// Only sets the flag; stage code elsewhere reacts to it.
		StageHandler.reachedEndOfEnv=true;
	    }
	    else if(layer==StageHandler.START_GEN) {
		// Generation resumes at the height of this trigger, which lets it continue on the gallery
		// level.
		StageHandler.needLevelUp=true;
		ElementsGenerator.generationEnabled=true;
		ElementsGenerator.currentYGenPos=other.transform.position.y;   
	    }
	    else if(layer==StageHandler.STOP_GEN) {
		// Generation stops; if no power-up is offered or active, one may be offered at random.
		ElementsGenerator.generationEnabled=false;
		if(!LoopHandler.showingInvincibilityButton && !LoopHandler.showingChainsawButton && !LoopHandler.showingShotgunButton
		   && !enableInvincibility && !chainsawEnabled && !shotgunEnabled) {
		    // Random.Range with ints excludes the upper bound, so the roll is 0 to 100, 101
		    // values, and 0 picks nothing. With probabilities 10, 5 and 5: 1-10 offers skating,
		    // 11-15 the chainsaw, 16-20 the shotgun, and anything else nothing.
		    int itemRandPerc=Random.Range(0,100+1);
		    int percSkate=LevelsConfigurator.ITEM_SKATE_PROB;
		    int percSkateChain=percSkate+LevelsConfigurator.WPN_CHAINSAW_PROB;
		    int percSkateChainShotgun=percSkateChain+LevelsConfigurator.WPN_SHOTGUN_PROB;
		    if(itemRandPerc>0 && itemRandPerc<=percSkate) LoopHandler.needInvincibilityButton=true;
		    else if(itemRandPerc>percSkate && itemRandPerc<=percSkateChain) LoopHandler.needChainsawButton=true;
		    else if(itemRandPerc>percSkateChain && itemRandPerc<=percSkateChainShotgun) LoopHandler.needShotgunButton=true;
		}
	    }

	}
    }
    public virtual void OnTriggerStay(Collider other) {
	    
    }
    /// <summary>
    /// Leaving a gallery trigger marks the descent or climb as ready to finish and discards the
    /// buffered moves. A jump or slide already in slot 0 runs to its end, which restores the
    /// standing hitbox and the floor state.
    /// </summary>
    public virtual void OnTriggerExit(Collider other){
	// Exits are handled only while LIVE; leaving a gallery trigger after death changes nothing.
	if(state==LIVE) {
	    var layer=other.gameObject.layer;
	    if(layer==StageHandler.GALLERY) {
		endGallery=true;
		var i=0;
		for(i=0;i<rightLeftMoveBuffer.Length;i++) rightLeftMoveBuffer[i]=NONE;
		// The loop starts at 1, so slot 0 keeps its jump or slide.
		for(i=1;i<upDownMoveBuffer.Length;i++) upDownMoveBuffer[i]=NONE;
	    }
	}
    }
}
