// Stand-in for the AdMob Android plug-in (the banner size is the game's own AdMobAndroidAd enum, taken as
// an Enum since the game builds on this assembly): banner calls print as `[ads] ...`; an interstitial is never ready,
// and a request answers its failure event through AdMobAndroidManager on the next frame.
using System;
using UnityEngine;

public enum AdMobAdPlacement { BottomCenter }

public static class AdMobAndroid
{
	public static void createBanner(string adUnitId, Enum type, AdMobAdPlacement placement) { Console.WriteLine("[ads] admob banner " + type + " at " + placement); }
	public static void hideBanner(bool shouldHide) { Console.WriteLine("[ads] admob banner " + (shouldHide ? "hidden" : "shown")); }
	public static bool isInterstitalReady() { return false; }
	public static void displayInterstital() { Console.WriteLine("[ads] admob interstitial shown"); }

	public static void requestInterstital(string adUnitId)
	{
		Console.WriteLine("[ads] admob interstitial requested");
		Engine.later.Add(AdMobAndroidManager.interstitialFailedToReceiveAd);
	}
}

public static class AdMobAndroidManager
{
	public static event Action interstitialReceivedAdEvent;
	public static event Action interstitialFailedToReceiveAdEvent;

	internal static void interstitialFailedToReceiveAd() { if (interstitialFailedToReceiveAdEvent != null) interstitialFailedToReceiveAdEvent(); }
}
