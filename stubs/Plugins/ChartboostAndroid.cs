// Stand-in for the Chartboost Android plug-in: no ad is ever cached, so each cache call answers its
// did-fail event through ChartboostAndroidManager on the next frame. Calls print as `[ads] ...`.
using System;
using UnityEngine;

public static class ChartboostAndroid
{
	public static void setImpressionsUseActivities(bool useActivities) { Console.WriteLine("[ads] chartboost impressions use activities"); }

	public static bool hasCachedInterstitial(string location) { return false; }
	public static bool hasCachedMoreApps(string location) { return false; }
	public static bool hasCachedRewardedVideo(string location) { return false; }

	public static void cacheInterstitial(string location) { Cache("interstitial", location, ChartboostAndroidManager.didFailToCacheInterstitial); }
	public static void cacheMoreApps(string location) { Cache("more apps", location, ChartboostAndroidManager.didFailToCacheMoreApps); }
	public static void cacheRewardedVideo(string location) { Cache("rewarded video", location, ChartboostAndroidManager.didFailToLoadRewardedVideo); }

	public static void showInterstitial(string location) { Console.WriteLine("[ads] chartboost show interstitial " + location); }
	public static void showMoreApps(string location) { Console.WriteLine("[ads] chartboost show more apps " + location); }
	public static void showRewardedVideo(string location) { Console.WriteLine("[ads] chartboost show rewarded video " + location); }

	static void Cache(string kind, string location, Action<string> failed)
	{
		Console.WriteLine("[ads] chartboost cache " + kind + " " + location);
		Engine.later.Add(() => failed(location));
	}
}

public static class ChartboostAndroidManager
{
	public static event Action<string> didCacheInterstitialEvent;
	public static event Action<string> didFailToCacheInterstitialEvent;
	public static event Action<string> didCacheMoreAppsEvent;
	public static event Action<string> didFailToCacheMoreAppsEvent;
	public static event Action<int> didCompleteRewardedVideoEvent;
	public static event Action<string> didFailToLoadRewardedVideoEvent;

	internal static void didFailToCacheInterstitial(string l) { if (didFailToCacheInterstitialEvent != null) didFailToCacheInterstitialEvent(l); }
	internal static void didFailToCacheMoreApps(string l) { if (didFailToCacheMoreAppsEvent != null) didFailToCacheMoreAppsEvent(l); }
	internal static void didFailToLoadRewardedVideo(string l) { if (didFailToLoadRewardedVideoEvent != null) didFailToLoadRewardedVideoEvent(l); }
}
