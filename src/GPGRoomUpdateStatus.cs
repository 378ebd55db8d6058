/*
 * Room update status codes; most values are explicit, so declaration order differs from numeric
 * order.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GPGRoomUpdateStatus
{
	/// <summary>
	/// Implicitly 0, which makes it the default value of this enum.
	/// </summary>
	STATUS_OK,
	STATUS_CLIENT_RECONNECT_REQUIRED = 2,
	STATUS_REAL_TIME_CONNECTION_FAILED = 0x1B58,
	STATUS_MULTIPLAYER_DISABLED = 0x1773,
	STATUS_INTERNAL_ERROR = 1,
	STATUS_IOS_DOESNT_HAVE_THIS = 0x29A
}
