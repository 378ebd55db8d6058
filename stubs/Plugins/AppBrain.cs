// Stand-in for the AppBrain ads SDK: the interstitial is printed as `[ads] ...`; asked to quit when done,
// it quits the game on the next frame.
using System;
using UnityEngine;

namespace AppLift
{
	public static class AppBrain
	{
		static readonly Ads ads = new Ads();

		public static Ads GetAds() { return ads; }
	}

	public class Ads
	{
		public bool ShowInterstitial(bool quitWhenDone)
		{
			Console.WriteLine("[ads] appbrain interstitial shown");
			if (quitWhenDone) Engine.later.Add(Application.Quit);
			return true;
		}
	}
}
