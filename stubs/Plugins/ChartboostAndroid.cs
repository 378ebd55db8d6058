// Stand-in for the Chartboost Android plug-in. Interstitials and more apps are never cached: each cache
// call answers its did-fail event through ChartboostAndroidManager on the next frame. A rewarded video
// is ready on the frame after it is cached; showing it uses it up and, on a later frame, reports it
// watched to the end with the network's REWARDED_VIDEO_COINS. Calls print as `[ads] ...`.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class ChartboostAndroid
{
	public const int REWARDED_VIDEO_COINS = 25;
	static readonly HashSet<string> cachedRewardedVideos = new HashSet<string>();

	public static void setImpressionsUseActivities(bool useActivities) { Console.WriteLine("[ads] chartboost impressions use activities"); }

	public static bool hasCachedInterstitial(string location) { return false; }
	public static bool hasCachedMoreApps(string location) { return false; }
	public static bool hasCachedRewardedVideo(string location) { return cachedRewardedVideos.Contains(location); }

	public static void cacheInterstitial(string location) { Cache("interstitial", location, ChartboostAndroidManager.didFailToCacheInterstitial); }
	public static void cacheMoreApps(string location) { Cache("more apps", location, ChartboostAndroidManager.didFailToCacheMoreApps); }
	public static void cacheRewardedVideo(string location) { Cache("rewarded video", location, l => cachedRewardedVideos.Add(l)); }

	public static void showInterstitial(string location) { Console.WriteLine("[ads] chartboost show interstitial " + location); }
	public static void showMoreApps(string location) { Console.WriteLine("[ads] chartboost show more apps " + location); }
	public static void showRewardedVideo(string location)
	{
		Console.WriteLine("[ads] chartboost show rewarded video " + location);
		cachedRewardedVideos.Remove(location);
		Engine.later.Add(() => ChartboostAndroidManager.didCompleteRewardedVideo(REWARDED_VIDEO_COINS));
	}

	/// <summary>Prints the cache call and gives the network's answer for the location on the next frame.</summary>
	static void Cache(string kind, string location, Action<string> answer)
	{
		Console.WriteLine("[ads] chartboost cache " + kind + " " + location);
		Engine.later.Add(() => answer(location));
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
	internal static void didCompleteRewardedVideo(int reward) { if (didCompleteRewardedVideoEvent != null) didCompleteRewardedVideoEvent(reward); }
}
