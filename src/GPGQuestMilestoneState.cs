/*
 * Milestone progress states, numbered 0 to 2 in the order shown.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GPGQuestMilestoneState
{
	NotCompleted,
	CompletedNotClaimed,
	Claimed
}
