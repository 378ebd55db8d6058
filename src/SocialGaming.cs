using UnityEngine;

/// <summary>
/// Static facade over the Play Games services: sign-in, leaderboards and achievements, and the
/// run's score, submitted once at game over when the player is signed in.
/// </summary>
public class SocialGaming {
	
	private static  string	LEADERBOARD_ID_ANDROID	= "LEADERBOARD_ID_ANDROID_PLACEHOLDER";
	
	/// <summary>
	/// True once the current game over's score went out; a run in play sets it back.
	/// </summary>
	private static  bool	scoreSubmitted			= false;
	
	public static  bool IsPlayerAuthenticated () {
		
		return PlayGameServices.isSignedIn();
	}
	
	public static  void AuthenticatePlayer () {
		
		PlayGameServices.authenticate();
	}
	
	/// <summary>
	/// Reconnects quietly; the player is never asked here.
	/// </summary>
	public static  void CheckConnectionToGooglePlus () {
		
		PlayGameServices.attemptSilentAuthentication();
	}
	
	public static  void ShowLeaderboards () {
		
		PlayGameServices.showLeaderboards();
	}
	
	public static  void ShowAchievements () {
		
		PlayGameServices.showAchievements();
	}
	
	/// <summary>
	/// Called every frame of a run, so it does nothing until the run is over.
	/// </summary>
	public static  void UpdateSocialGaming () {
		
		if ( ! LoopHandler.needGameOverState ) {
			
			scoreSubmitted	= false;
			
		} else if ( ! scoreSubmitted && IsPlayerAuthenticated() ) {
			
			PlayGameServices.submitScore( LEADERBOARD_ID_ANDROID, (long)ScoreHandler.currentScore );
			scoreSubmitted	= true;
		}
	}
	
	/// <summary>
	/// The facade caches no asset, so there is nothing to release.
	/// </summary>
	public static  void UnloadUnusedGameAssets () {
	}
	
	public static  void ClearSocialGamingData () {
		
		scoreSubmitted	= false;
	}
}
