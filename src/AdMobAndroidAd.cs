/*
 * Names five ad size choices, numbered 0 through 4 in declaration order.
 */
using P31RestKit;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum AdMobAndroidAd
{
	phone320x50,
	tablet300x250,
	tablet468x60,
	tablet728x90,
	smartBanner
}
