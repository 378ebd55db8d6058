/*
 * Queue mode choices: Flush is 0 and the default value, and Add is 1.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum TTSQueueMode
{
	Flush,
	Add
}
