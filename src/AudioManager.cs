/*
 * Plays the game's music and sound effects through two AudioSources that Awake copies into static
 * fields, so other code can call the static methods without a reference to the component. The Load
 * methods fill static clip fields from Resources, and the Unload methods clear them. PlayMusic,
 * PauseMusic and StopMusic only set fadeState and nextMusic. The per-frame Update does the actual
 * fading, clip switching, playing, pausing and stopping. An instance must have run Awake before
 * any static play call, and PlaySoundFX maps an integer id from the constant table to a loaded
 * clip and plays it as a one-shot.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	
	/// <summary>
	/// Sentinel used by fadeState and nextMusic, meaning no fade in progress or no clip change
	/// requested.
	/// </summary>
	public static  int 			NONE						= -1;
	
	// Music
	
	public static  int 			MENU_MUSIC					= 0;
	/// <summary>
	/// Music ids for PlayMusic and nextMusic; they share the values 0 and 1 with the fade-state
	/// constants below, but here they are compared only with nextMusic and PlayMusic's argument.
	/// </summary>
	public static  int 			INGAME_MUSIC				= 1;
	/// <summary>
	/// Static copy of ASMusic made in Awake; every static music method and Update work through it.
	/// </summary>
	private static  AudioSource	aSourceMusic;
	public  AudioSource			ASMusic;
	
	/// <summary>
	/// States of the fade machine in Update: FADE_IN ramps the volume up to defaultMusicVolume, and
	/// the other three ramp it to zero before playing, pausing or stopping.
	/// </summary>
	public static  int 			MUSIC_FADE_IN				= 0;
	public static  int 			MUSIC_FADE_OUT_THEN_PLAY	= 1;
	public static  int 			MUSIC_FADE_OUT_THEN_PAUSE	= 2;
	public static  int 			MUSIC_FADE_OUT_THEN_STOP	= 3;
	
	/// <summary>
	/// While this is not NONE, Update keeps running even during a game pause.
	/// </summary>
	public static  int 			fadeState					= NONE;
	private static  int 		nextMusic					= NONE;
	/// <summary>
	/// Target volume of a fade-in, read from the music source's inspector volume in Awake.
	/// </summary>
	private static float 		defaultMusicVolume			= 1.0f;
	
	/// <summary>
	/// Picked at random on the first load and kept until the matching Unload method nulls it.
	/// </summary>
	private static  AudioClip	menuMusicClip;
	private static  AudioClip	inGameMusicClip;
	
	// Sounds
	
	private static  AudioSource	aSourceSounds;
	public  AudioSource			ASSounds;
	
	/// <summary>
	/// Effect ids passed to PlaySoundFX, which maps each one to a clip field; an id without a
	/// branch there plays nothing.
	/// </summary>
	public static  int			UI_BUTTON_PRESSED			= 0;
	public static  int			UI_BUTTON_SP_PRESSED		= 1;
	public static  int			UI_PAUSE					= 2;
	public static  int			UI_SHOW_TITLE				= 3;
	public static  int			UI_TOUCH_TO_START			= 4;
	public static  int			UI_CLEAR_DATA				= 5;
	
	public static  int			BONUS_COIN					= 6;
	public static  int			BONUS_STAR					= 7;
	public static  int			BONUS_MAGNET				= 8;
	
	public static  int			PLAYER_CRASH				= 9;
	public static  int			PLAYER_JUMP					= 10;
	public static  int			PLAYER_MOVE					= 11;
	public static  int			PLAYER_DASH					= 12;
	public static  int			PLAYER_FOOTSTEP				= 13;
	public static  int			PLAYER_INVINCIBILITY		= 14;
	
	public static  int			WPN_SHOTGUN					= 15;
	public static  int			WPN_CHAINSAW				= 16;
	public static  int			VEHICLE_HORN				= 17;
	public static  int			VEHICLE_ENGINE				= 18;
	
	public static  int			OBSTACLE_HIT				= 19;
	public static  int			BARREL_EXPLOSION			= 20;
	public static  int			BARREL_ROLLING				= 21;
	
	public static  int			ZOMBIE_SMASH				= 22;
	public static  int			ZOMBIE_GRASP				= 23;
	public static  int			ZOMBIE_HIT					= 24;
	
	public static  int			ZOMBIE_MOAN_01				= 25;
	public static  int			ZOMBIE_MOAN_02				= 26;
	public static  int			ZOMBIE_MOAN_03				= 27;
	public static  int			ZOMBIE_MOAN_04				= 28;
	public static  int			ZOMBIE_MOAN_05				= 29;
	
	
	private static  AudioClip	uiButtonPressedSFX;
	private static  AudioClip	uiButtonSpPressedSFX;
	private static  AudioClip	uiPauseSFX;
	private static  AudioClip	uiShowTitleSFX;
	private static  AudioClip	uiTouchToStartSFX;
	private static  AudioClip	uiClearDataSFX;
	
	private static  AudioClip	bonusCoinSFX;
	private static  AudioClip	bonusStarSFX;
	private static  AudioClip	bonusMagnetSFX;
	
	private static  AudioClip	playerCrashSFX;
	private static  AudioClip	playerJumpSFX;
	private static  AudioClip	playerMoveSFX;
	private static  AudioClip	playerDashSFX;
	private static  AudioClip	playerFootstepSFX;
	private static  AudioClip	playerInvincibilitySFX;
	
	private static  AudioClip	wpnShotgunSFX;
	private static  AudioClip	wpnChainsawSFX;
	/// <summary>
	/// Two horn variants sit behind the single VEHICLE_HORN id, and PlaySoundFX picks one at
	/// random.
	/// </summary>
	private static  AudioClip	vehicleHorn01SFX;
	private static  AudioClip	vehicleHorn02SFX;
	private static  AudioClip	vehicleEngineSFX;
	
	private static  AudioClip	obstacleHitSFX;
	private static  AudioClip	barrelExplosionSFX;
	private static  AudioClip	barrelRollingSFX;
	
	private static  AudioClip	zombieSmashSFX;
	private static  AudioClip	zombieGraspSFX;
	private static  AudioClip	zombieHitSFX;
	
	private static  AudioClip	zombieMoan01SFX;
	private static  AudioClip	zombieMoan02aSFX;
	private static  AudioClip	zombieMoan02bSFX;
	private static  AudioClip	zombieMoan02cSFX;
	private static  AudioClip	zombieMoan03SFX;
	private static  AudioClip	zombieMoan04SFX;
	private static  AudioClip	zombieMoan05SFX;
	
	
	/*-----------------------------------
	INIT METHOD
	-----------------------------------*/
	
	public virtual  void Awake () {
		
		// Statics outlive the scene, so without this reset a fade left running by a previous
		// instance would resume.
		fadeState		= NONE;
		nextMusic		= NONE;
		
		aSourceMusic	= ASMusic;
		aSourceSounds	= ASSounds;
		
		// Captured once here, so fades return to the inspector volume rather than to 1.
		defaultMusicVolume	= aSourceMusic.volume;
	}
	
	/// <summary>
	/// Loads the menu music and UI clips; the music and button clips are loaded only while their
	/// fields are empty, so repeated calls keep the first random music pick.
	/// </summary>
	public static  void LoadMenuAssets () {
		
		if ( ! menuMusicClip ) {
			
			// Integer Random.Range excludes the upper bound, so this yields 1 to 100 and each
			// branch below is taken half the time; for example 37 picks the first clip and 73 the
			// second.
			int randomMusic = Random.Range( 1, 101 );
			
			if ( randomMusic <= 50 )
				menuMusicClip = (AudioClip) Resources.Load("Audio/dislodge_60_loop");
			else if ( randomMusic <= 100 )
				menuMusicClip = (AudioClip) Resources.Load("Audio/bullethead_60loop");
		}
		
		// Neither Unload method clears this field, so after the first load the button clip stays
		// cached.
		if ( ! uiButtonPressedSFX )
			uiButtonPressedSFX	= (AudioClip) Resources.Load("Audio/SFX/ui_button_pressed");
		
		uiShowTitleSFX		= (AudioClip) Resources.Load("Audio/SFX/ui_show_title");
		
		// These two ids reuse already-loaded clips by reference instead of loading their own
		// files.
		uiTouchToStartSFX	= uiButtonPressedSFX;
		uiClearDataSFX		= uiShowTitleSFX;
	}
	
	/// <summary>
	/// Apart from the music, every clip here is reloaded on each call.
	/// </summary>
	public static  void LoadInGameAssets () {
		
		// Chosen independently of the menu pick, so the menu and in-game tracks can differ or
		// match.
		if ( ! inGameMusicClip ) {
			
			int randomMusic = Random.Range( 1, 101 );
			
			if ( randomMusic <= 50 )
				inGameMusicClip = (AudioClip) Resources.Load("Audio/dislodge_60_loop");
			else if ( randomMusic <= 100 )
				inGameMusicClip = (AudioClip) Resources.Load("Audio/bullethead_60loop");
		}
		
		uiButtonSpPressedSFX	= (AudioClip) Resources.Load("Audio/SFX/ui_button_special_pressed");
		uiPauseSFX				= (AudioClip) Resources.Load("Audio/SFX/ui_show_title");
		
		bonusCoinSFX			= (AudioClip) Resources.Load("Audio/SFX/bonus_coin");
		bonusStarSFX			= (AudioClip) Resources.Load("Audio/SFX/bonus_star");
		bonusMagnetSFX			= (AudioClip) Resources.Load("Audio/SFX/bonus_magnet");
		
		playerCrashSFX			= (AudioClip) Resources.Load("Audio/SFX/player_crash");
		playerJumpSFX			= (AudioClip) Resources.Load("Audio/SFX/player_jump");
		playerMoveSFX			= (AudioClip) Resources.Load("Audio/SFX/player_move");
		playerDashSFX			= (AudioClip) Resources.Load("Audio/SFX/player_dash");
		playerInvincibilitySFX	= (AudioClip) Resources.Load("Audio/SFX/player_invincibility");
		
		wpnShotgunSFX			= (AudioClip) Resources.Load("Audio/SFX/wpn_shotgun");
		vehicleHorn01SFX		= (AudioClip) Resources.Load("Audio/SFX/vehicle_horn_01");
		vehicleHorn02SFX		= (AudioClip) Resources.Load("Audio/SFX/vehicle_horn_02");
		
		obstacleHitSFX			= (AudioClip) Resources.Load("Audio/SFX/obstacle_hit");
		barrelExplosionSFX		= (AudioClip) Resources.Load("Audio/SFX/barrel_explode");
		
		zombieSmashSFX			= (AudioClip) Resources.Load("Audio/SFX/zombie_smash");
		zombieGraspSFX			= (AudioClip) Resources.Load("Audio/SFX/zombie_grasp");
		zombieHitSFX			= (AudioClip) Resources.Load("Audio/SFX/zombie_hit");
		
		zombieMoan04SFX			= (AudioClip) Resources.Load("Audio/SFX/zombie_moan_04");
	}
	
	/// <summary>
	/// Only the references held here are dropped; uiButtonPressedSFX stays set.
	/// </summary>
	public static  void UnloadMenuAssets () {
		
		menuMusicClip			= null;
		
		uiShowTitleSFX			= null;
		uiTouchToStartSFX		= null;
		uiClearDataSFX			= null;
	}
	
	/// <summary>
	/// After this, PlaySoundFX has no clip for these ids until LoadInGameAssets runs again.
	/// </summary>
	public static  void UnloadInGameAssets () {
		
		inGameMusicClip			= null;
		uiButtonSpPressedSFX	= null;
		uiPauseSFX				= null;
		
		bonusCoinSFX			= null;
		bonusStarSFX			= null;
		bonusMagnetSFX			= null;
		
		playerCrashSFX			= null;
		playerJumpSFX			= null;
		playerMoveSFX			= null;
		playerDashSFX			= null;
		playerInvincibilitySFX	= null;
		
		wpnShotgunSFX			= null;
		vehicleHorn01SFX		= null;
		vehicleHorn02SFX		= null;
		
		vehicleEngineSFX		= null;
		
		obstacleHitSFX			= null;
		barrelExplosionSFX		= null;
		
		zombieSmashSFX			= null;
		zombieGraspSFX			= null;
		zombieHitSFX			= null;
		
		zombieMoan04SFX			= null;
	}
	
	/*-----------------------------------
	RUNTIME METHOD
	-----------------------------------*/
	
	public virtual  void Update () {
		
		// While paused, an active fade still runs so that PauseMusic can finish fading out.
		if ( LoopHandler.gameInPause && fadeState == NONE )
			return;
		
		float deltaTime	= Time.deltaTime;
		
		// Caps a frame's step at 1/16 s, so at the fade-out rate of 2 per second one frame lowers
		// the volume by at most 0.125.
		if ( deltaTime > 0.0625f )
			deltaTime	= 0.0625f;
		
		if ( fadeState == MUSIC_FADE_OUT_THEN_PLAY ) {
			
			// Fades out music then start to play other one.
			
			aSourceMusic.volume	-= deltaTime * 2;
			
			if ( aSourceMusic.volume <= 0 ) {
				
				aSourceMusic.volume	= 0;
				
				// Goes straight into the fade-in, so the new or kept clip ramps back up from
				// silence.
				fadeState			= MUSIC_FADE_IN;
				
				// NONE leaves the current clip in place, so only the volume dips and recovers.
				if ( nextMusic != NONE ) {
					
					if ( nextMusic == MENU_MUSIC ) {
						
						aSourceMusic.clip	= menuMusicClip;
					} else if ( nextMusic == INGAME_MUSIC ) {
						
						aSourceMusic.clip	= inGameMusicClip;
					}
				}
				
				// Starts playback only when music is enabled and the source is not already
				// playing, for example after an earlier pause or stop.
				if ( LoopHandler.enableMusic == 1 && ! aSourceMusic.isPlaying )
					aSourceMusic.Play();
			}
			
		} else if ( fadeState == MUSIC_FADE_OUT_THEN_PAUSE ) {
			
			// Fades out music then pause playing it.
			
			aSourceMusic.volume	-= deltaTime * 4;
			
			// Pause fades at 4 per second, twice the play transition, so from volume 1 it reaches
			// zero in 0.25 s.
			if ( aSourceMusic.volume <= 0 ) {
				
				aSourceMusic.volume	= 0;
				
				// Ends in NONE rather than a fade-in, so the volume stays at zero until a later
				// PlayMusic fades it back in.
				fadeState			= NONE;
				
				if ( nextMusic != NONE ) {
					
					if ( nextMusic == MENU_MUSIC ) {
						
						aSourceMusic.clip	= menuMusicClip;
					} else if ( nextMusic == INGAME_MUSIC ) {
						
						aSourceMusic.clip	= inGameMusicClip;
					}
				}
				
				// The clip swap above happens before Pause, so a later Play resumes whichever clip
				// nextMusic named.
				if ( aSourceMusic.isPlaying )
					aSourceMusic.Pause();
			}
			
		} else if ( fadeState == MUSIC_FADE_OUT_THEN_STOP ) {
			
			// Fades out music then stop playing it.
			
			aSourceMusic.volume	-= deltaTime * 4;
			
			// Same 0.25 s ramp as the pause branch; afterwards the volume stays at zero until
			// PlayMusic runs.
			if ( aSourceMusic.volume <= 0 ) {
				
				aSourceMusic.volume	= 0;
				
				fadeState			= NONE;
				
				if ( nextMusic != NONE ) {
					
					if ( nextMusic == MENU_MUSIC ) {
						
						aSourceMusic.clip	= menuMusicClip;
					} else if ( nextMusic == INGAME_MUSIC ) {
						
						aSourceMusic.clip	= inGameMusicClip;
					}
				}
				
				if ( aSourceMusic.isPlaying )
					aSourceMusic.Stop();
			}
			
		} else if ( fadeState == MUSIC_FADE_IN ) {
			
			// Rises at 2 per second, so going from zero to a default volume of 1 takes 0.5 s.
			aSourceMusic.volume	+= deltaTime * 2;
			
			if ( aSourceMusic.volume >= defaultMusicVolume ) {
				
				aSourceMusic.volume	= defaultMusicVolume;
				
				fadeState			= NONE;
				
				// Once the fade-in finishes, the track is started if music is enabled and it is
				// not already running.
				if ( LoopHandler.enableMusic == 1 && ! aSourceMusic.isPlaying )
					aSourceMusic.Play();
			}
		}
	}
	
	/*-----------------------------------
	PLAY METHODS
	-----------------------------------*/
	
	public static  void PlayMusic ( int music ) {
		
		// Requesting the clip already loaded still fades out and back in, with nextMusic NONE
		// to keep that clip.
		if ( music == MENU_MUSIC ) {
			
			// A different clip is swapped in by Update only after the fade-out reaches silence.
			if ( aSourceMusic.clip != menuMusicClip ) {
				
				fadeState		= MUSIC_FADE_OUT_THEN_PLAY;
				nextMusic		= music;
				
			} else {
				
				fadeState		= MUSIC_FADE_OUT_THEN_PLAY;
				nextMusic		= NONE;
			}
			
		} else if ( music == INGAME_MUSIC ) {
			
			if ( aSourceMusic.clip != inGameMusicClip ) {
				
				fadeState		= MUSIC_FADE_OUT_THEN_PLAY;
				nextMusic		= music;
				
			} else if ( ! LoopHandler.gameInPause ) {
				
				// Unlike the menu case, a request for the in-game clip that is already loaded is
				// ignored during a pause, so it cannot replace a running pause fade.
				fadeState		= MUSIC_FADE_OUT_THEN_PLAY;
				nextMusic		= NONE;
			}
		}
	}
	
	/// <summary>
	/// Only sets the state; whatever nextMusic last held is still applied by Update when the fade
	/// reaches zero.
	/// </summary>
	public static  void PauseMusic () {
		
		fadeState			= MUSIC_FADE_OUT_THEN_PAUSE;
	}
	
	/// <summary>
	/// Like PauseMusic, except that Update stops the source, so a later Play starts the clip from
	/// the beginning.
	/// </summary>
	public static  void StopMusic () {
		
		fadeState			= MUSIC_FADE_OUT_THEN_STOP;
	}
	
	/// <summary>
	/// Does nothing when enableSound is 0; ids that have no branch below are ignored.
	/// </summary>
	public static  void PlaySoundFX ( int sfx ) {
		
		if ( LoopHandler.enableSound == 0 )
			return;
		
		if ( sfx == UI_BUTTON_PRESSED )
			aSourceSounds.PlayOneShot( uiButtonPressedSFX );
		else if ( sfx == UI_BUTTON_SP_PRESSED )
			aSourceSounds.PlayOneShot( uiButtonSpPressedSFX );
		else if ( sfx == UI_PAUSE )
			aSourceSounds.PlayOneShot( uiPauseSFX );
		else if ( sfx == UI_SHOW_TITLE )
			aSourceSounds.PlayOneShot( uiShowTitleSFX );
		else if ( sfx == UI_TOUCH_TO_START )
			aSourceSounds.PlayOneShot( uiTouchToStartSFX );
		else if ( sfx == UI_CLEAR_DATA )
			aSourceSounds.PlayOneShot( uiClearDataSFX );
		else if ( sfx == BONUS_COIN )
			aSourceSounds.PlayOneShot( bonusCoinSFX );
		else if ( sfx == BONUS_STAR )
			aSourceSounds.PlayOneShot( bonusStarSFX );
		else if ( sfx == BONUS_MAGNET )
			aSourceSounds.PlayOneShot( bonusMagnetSFX );
		else if ( sfx == PLAYER_CRASH )
			aSourceSounds.PlayOneShot( playerCrashSFX );
		else if ( sfx == PLAYER_JUMP )
			aSourceSounds.PlayOneShot( playerJumpSFX );
		else if ( sfx == PLAYER_MOVE )
			aSourceSounds.PlayOneShot( playerMoveSFX );
		else if ( sfx == PLAYER_DASH )
			aSourceSounds.PlayOneShot( playerDashSFX );
		else if ( sfx == PLAYER_INVINCIBILITY )
			aSourceSounds.PlayOneShot( playerInvincibilitySFX );
		else if ( sfx == WPN_SHOTGUN )
			aSourceSounds.PlayOneShot( wpnShotgunSFX );
		else if ( sfx == VEHICLE_HORN ) {
			
			// Integer Random.Range(0, 2) returns 0 or 1, so each horn plays about half the time.
			if ( Random.Range( 0, 2 ) == 0 )
				aSourceSounds.PlayOneShot( vehicleHorn01SFX );
			else
				aSourceSounds.PlayOneShot( vehicleHorn02SFX );
		}
		else if ( sfx == OBSTACLE_HIT )
			aSourceSounds.PlayOneShot( obstacleHitSFX );
		else if ( sfx == BARREL_EXPLOSION )
			aSourceSounds.PlayOneShot( barrelExplosionSFX );
		else if ( sfx == ZOMBIE_SMASH )
			aSourceSounds.PlayOneShot( zombieSmashSFX );
		else if ( sfx == ZOMBIE_GRASP )
			aSourceSounds.PlayOneShot( zombieGraspSFX );
		else if ( sfx == ZOMBIE_HIT )
			aSourceSounds.PlayOneShot( zombieHitSFX );
		else if ( sfx == ZOMBIE_MOAN_04 )
			aSourceSounds.PlayOneShot( zombieMoan04SFX );
	}
}
