/*
 * Leaderboard time ranges: Unknown is -1 and the rest run 1 to 3, so no member has the value 0.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GPGLeaderboardTimeScope
{
	Unknown = -1,
	Today = 1,
	ThisWeek,
	AllTime
}
