// Stand-in for the Play Games services plug-in: sign-in succeeds on the next frame when asked; leaderboards,
// achievements and scores print as `[play games] ...`.
using System;
using UnityEngine;

public static class PlayGameServices
{
	static bool signedIn;

	public static bool isSignedIn() { return signedIn; }

	public static void authenticate()
	{
		Console.WriteLine("[play games] sign-in asked");
		Engine.later.Add(() => { signedIn = true; Console.WriteLine("[play games] signed in"); });
	}

	public static void attemptSilentAuthentication() { Console.WriteLine("[play games] silent sign-in " + (signedIn ? "kept" : "skipped")); }
	public static void showLeaderboards() { Console.WriteLine("[play games] leaderboards shown"); }
	public static void showAchievements() { Console.WriteLine("[play games] achievements shown"); }
	public static void submitScore(string leaderboardId, long score) { Console.WriteLine("[play games] score " + score + " submitted"); }
}
