/*
 * Quest states as constants numbered 0 through 5 in declaration order.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GPGQuestState
{
	Upcoming,
	Open,
	Accepted,
	Completed,
	Expired,
	Failed
}
