using UnityEngine;
using System.Collections;

/// <summary>
/// Builds and takes down a run for LoopHandler. Init resets the run and creates the runner; Update
/// counts the distance, moves to the next level at each START_GEN and recreates the runner after a
/// death with the helmet on. The layers, tags and states below are shared by every handler of the run.
/// </summary>
public class StageHandler : MonoBehaviour {
	
	// Stage states. LoopHandler builds a stage only from NONE; pause and game over need UPDATING.
	public static  int NONE					= -1;
	public static  int INITIALIZING			= 0;
	public static  int WAITING				= 1;
	public static  int UPDATING				= 2;
	
	// Physics layers of the project.
	public static  int PLAYER				= 8;
	public static  int ENEMY_01				= 9;
	public static  int ENEMY_02				= 10;
	public static  int WEAPON				= 11;
	public static  int EXPLOSION			= 12;
	public static  int INVINCIBILITY_FIELD	= 13;
	public static  int MAGNET_FIELD			= 14;
	public static  int B_UP					= 15;
	public static  int CROSS				= 16;
	public static  int GALLERY				= 17;
	public static  int NEAR_GALLERY			= 18;
	public static  int BONUS_COIN			= 19;
	public static  int BONUS_STAR			= 20;
	public static  int BONUS_MAGNET			= 21;
	public static  int END_OF_ENV			= 22;
	public static  int START_GEN			= 23;
	public static  int STOP_GEN				= 24;
	
	// Tags of the project.
	public static  string ZOMBIE			= "Zombie";
	public static  string COIN_01			= "Coin01";
	public static  string COIN_02			= "Coin02";
	public static  string COIN_03			= "Coin03";
	public static  string COIN_04			= "Coin04";
	public static  string COIN_05			= "Coin05";
	public static  string ENV_BASIC			= "EnvBasic";
	public static  string LIGHT_FX			= "LightFx";
	public static  string LIGHT_OBJECT		= "LightObject";
	
	// Environment: a run starts in the city by day.
	public static  int ENV_DAY				= 0;
	public static  int CITY_STATE			= 0;
	public static  int METRO_STATE			= 1;
	public static  int envTime				= ENV_DAY;
	public static  int envState				= CITY_STATE;
	
	public static  int stageState			= NONE;
	public static  int stageStartLevel		= 0;
	/// <summary>
	/// Metres run, shown on the game over screen.
	/// </summary>
	public static  int distTraveled			= 0;
	/// <summary>
	/// Set before a runner is recreated after a helmet death; PlayerHandler.Start clears it.
	/// </summary>
	public static  bool playerRecreated		= false;
	/// <summary>
	/// Raised by PlayerHandler at START_GEN and END_OF_ENV triggers.
	/// </summary>
	public static  bool needLevelUp			= false;
	public static  bool reachedEndOfEnv		= false;
	
	public  Transform			playerPrefab;
	public  ElementsGenerator	elementsGenerator;
	public  LevelsConfigurator	levelsConfigurator;
	public  ScoreHandler		scoreHandler;
	/// <summary>
	/// The street's blocks.
	/// </summary>
	public  BlockInfo[]			blockList;
	
	private  Transform	playerTransform;
	private  Transform	cameraTransform;
	private  Vector3	cameraMenuPos;
	private  Vector3	cameraMenuAngles;
	private  int		currentLevel;
	private  float		distance;
	
	/*-----------------------------------
	INIT METHODS
	-----------------------------------*/
	
	/// <summary>
	/// The camera's place in the scene is where the menus are seen from, and where a fresh run starts.
	/// </summary>
	public virtual  void Awake () {
		
		cameraTransform		= GameObject.Find("Camera").transform;
		cameraMenuPos		= cameraTransform.position;
		cameraMenuAngles	= cameraTransform.localEulerAngles;
	}
	
	/// <summary>
	/// Runs as a coroutine of LoopHandler. The state leaves NONE before the first yield, so LoopHandler
	/// fades in at once.
	/// </summary>
	public virtual  IEnumerator Init () {
		
		stageState		= INITIALIZING;
		
		distTraveled	= 0;
		distance		= 0;
		needLevelUp		= false;
		reachedEndOfEnv	= false;
		playerRecreated	= false;
		envTime			= ENV_DAY;
		envState		= CITY_STATE;
		
		// The runner of the last run may still have asked for a game over in its final frame.
		LoopHandler.needGameOverState	= false;
		
		scoreHandler.Clear( true );
		scoreHandler.Init();
		
		ResetCamera();
		
		foreach ( BlockInfo block in blockList ) {
			
			block.Init();
			block.EnableLightsFx( envTime != ENV_DAY );
		}
		
		levelsConfigurator.Init();
		currentLevel	= stageStartLevel;
		elementsGenerator.Init();
		
		yield return null;
		
		stageState		= WAITING;
		
		yield return StartCoroutine( CreatePlayer() );
		
		stageState		= UPDATING;
		
		LoopHandler.needLifeUpButton	= true;
		
		// With how-to on, every panel not yet shown waits its turn; HowToPlayManager shows them one
		// after another.
		if ( LoopHandler.enableHowToPlay == 1 ) {
			
			for ( int i = 0; i < LoopHandler.howToTextsNeededList.Length; i++ ) {
				
				if ( LoopHandler.howToTextsNeededList[i] == 0 ) {
					
					LoopHandler.howToTextsNeededList[i]	= 1;
					LoopHandler.needHowToPlayPause		= true;
				}
			}
		}
	}
	
	/// <summary>
	/// Creates the runner, hands its generation point (the child named GenPoint) to the generator and
	/// the runner to the blocks, then waits a frame for PlayerHandler.Start.
	/// </summary>
	public virtual  IEnumerator CreatePlayer () {
		
		playerTransform	= (Transform)Instantiate( playerPrefab, playerPrefab.position, playerPrefab.rotation );
		
		foreach ( Transform child in playerTransform.GetComponentsInChildren( typeof(Transform), true ) ) {
			
			if ( child.gameObject.name == "GenPoint" )
				elementsGenerator.SetGenPoint( child );
		}
		
		foreach ( BlockInfo block in blockList )
			block.playerTransform	= playerTransform;
		
		yield return null;
	}
	
	/*-----------------------------------
	RUNTIME METHODS
	-----------------------------------*/
	
	public virtual  void Update () {
		
		if ( stageState != UPDATING || LoopHandler.gameInPause )
			return;
		
		float deltaTime	= Time.deltaTime;
		
		if ( deltaTime > 0.0625f )
			deltaTime	= 0.0625f;
		
		if ( PlayerHandler.state == PlayerHandler.LIVE ) {
			
			distance		+= PlayerHandler.currentSpeed * deltaTime;
			distTraveled	= (int)distance;
		}
		
		if ( needLevelUp ) {
			
			needLevelUp		= false;
			currentLevel	+= 1;
			levelsConfigurator.LevelUp( currentLevel );
			elementsGenerator.StartCoroutine( elementsGenerator.LevelUp( currentLevel ) );
		}
		
		// After a helmet death the runner is recreated once the camera is back in its lane; the
		// helmet flag stays for the new runner's Start, so no zombie calls game over meanwhile.
		if ( PlayerHandler.state == PlayerHandler.DEAD && PlayerHandler.enableLifeUp && ! PlayerHandler.waitForCamReposition )
			StartCoroutine( RecreatePlayer() );
	}
	
	private  IEnumerator RecreatePlayer () {
		
		stageState		= WAITING;
		
		Destroy( playerTransform.gameObject );
		playerRecreated	= true;
		
		yield return StartCoroutine( CreatePlayer() );
		
		stageState		= UPDATING;
	}
	
	/*-----------------------------------
	CLEAR METHODS
	-----------------------------------*/
	
	/// <summary>
	/// Stops generation when the player leaves a run; toMenu tells where LoopHandler goes next, and the
	/// stage is taken down the same way for both in ClearFinal.
	/// </summary>
	public virtual  void Clear ( bool toMenu ) {
		
		elementsGenerator.Clear();
		levelsConfigurator.Clear();
	}
	
	/// <summary>
	/// Runs behind the black screen: removes the runner and every pooled element, resets the score and
	/// the camera, and leaves no stage.
	/// </summary>
	public virtual  void ClearFinal () {
		
		if ( playerTransform != null )
			Destroy( playerTransform.gameObject );
		
		foreach ( Transform child in elementsGenerator.GetComponentsInChildren( typeof(Transform), true ) ) {
			
			if ( child.parent == elementsGenerator.transform )
				Destroy( child.gameObject );
		}
		
		scoreHandler.Clear( false );
		ResetCamera();
		
		needLevelUp		= false;
		reachedEndOfEnv	= false;
		playerRecreated	= false;
		stageState		= NONE;
	}
	
	/// <summary>
	/// Resuming from a pause keeps the stage as it is, in UPDATING.
	/// </summary>
	public virtual  void CleanUpScene () {
	}
	
	/// <summary>
	/// Once per game over: the run's coins go to the wallet, which is saved with the weapons left.
	/// </summary>
	public virtual  void SaveData () {
		
		LoopHandler.availableCoins	+= ScoreHandler.coinsCollectedCount;
		
		PlayerPrefs.SetInt( "availableCoins", LoopHandler.availableCoins );
		PlayerPrefs.SetInt( "chainsawCount", LoopHandler.chainsawCount );
		PlayerPrefs.SetInt( "shotgunCount", LoopHandler.shotgunCount );
		PlayerPrefs.Save();
	}
	
	private  void ResetCamera () {
		
		cameraTransform.position			= cameraMenuPos;
		cameraTransform.localEulerAngles	= cameraMenuAngles;
	}
}
