/*
 * Toast placement choices: Top is 0, Bottom 1 and Center 2.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GPGToastPlacement
{
	Top,
	Bottom,
	Center
}
