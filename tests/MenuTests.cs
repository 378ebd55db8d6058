/*
 * Drives the example as a separate process with command scripts and checks its printed output. The
 * tests cover the sign-in splash and each way out of it, the main menu's buttons, quitting with
 * and without ads, and options that carry over through the prefs file from one run to the next.
 */
using System.IO;
using Xunit;

public class MenuTests
{
	[Fact]
	public void TheSplashOffersSignInAndEveryWayOutOfItOpensTheMainMenu()
	{
		// All three runs below share this prefs file, so each later run starts from whatever the
		// earlier runs saved.
		string prefs = ExampleRun.NewPrefs();
		string signIn = ExampleRun.Run("wait 9\nshow\ntap buttonGPlusSignInCollider\nwait 3\n", prefs);
		Assert.Contains("buttons: buttonGPlusCloseCollider buttonGPlusSignInCollider", signIn);
		Assert.Contains("[play games] signed in", signIn);
		Assert.Contains("screen: MAIN", signIn);
		foreach (string skip in new[] { "tap buttonGPlusCloseCollider", "key escape" })
		{
			// Closing the splash and pressing escape must each reach the main menu without asking
			// the play-games service to sign in.
			string skipped = ExampleRun.Run("wait 9\n" + skip + "\nwait 3\n", prefs);
			Assert.Contains("screen: MAIN", skipped);
			Assert.DoesNotContain("[play games] sign-in asked", skipped);
		}
	}

	[Fact]
	public void TheMainMenuLeadsToEveryScreenAndQuitsThroughAnAdWhileAdsAreOn()
	{
		// Visits more games, social gaming, credits and stage in turn, leaves the last two with
		// escape, and then quits while ads are on.
		string output = ExampleRun.Run(ExampleRun.ToMain + "tap buttonMoreGamesRenderer\nwait 1\ntap buttonSocialGamingRenderer\nwait 1\n"
			+ "tap buttonCreditsRenderer\nwait 2\nkey escape\nwait 3\ntap buttonStartRenderer\nwait 2\nkey escape\nwait 3\ntap buttonQuitRenderer\nwait 1\nshow\n");
		Assert.Contains("[alert] review asked", output);
		Assert.Contains("[url] market://", output);
		Assert.Contains("[play games] leaderboards shown\n[play games] achievements shown", output);
		Assert.Contains("screen: CREDITS", output);
		Assert.Contains("screen: STAGE", output);
		Assert.EndsWith("[ads] appbrain interstitial shown\n[app] quit\n", output);
		// With the no-ads prefs line set to 1, escape on the main menu raises a quit alert, which
		// is answered with Quit, and the app quits without showing an interstitial.
		string noAds = ExampleRun.Run(ExampleRun.ToMain + "key escape\nwait 1\nalert Quit\nshow\n", ExampleRun.Prefs("zafterme_content_1_no.ads=1"));
		Assert.Contains("[alert] Quit Game", noAds);
		Assert.DoesNotContain("appbrain", noAds);
		Assert.EndsWith("[app] quit\n", noAds);
	}

	[Fact]
	public void TheOptionsAreKeptForTheNextRunAndClearDataResetsThemButKeepsTheCoins()
	{
		// Coins and coin level are seeded here so that the second run can show they survive Clear
		// Data.
		string prefs = ExampleRun.Prefs("availableCoins=777", "coinsLevel=3");
		string toOptions = ExampleRun.ToMain + "tap buttonCreditsRenderer\nwait 2\n";
		string first = ExampleRun.Run(toOptions + "tap buttonHowToOnRenderer\nwait 1\ntap buttonMusicOnRenderer\nwait 1\ntap buttonSoundOnRenderer\nwait 1\nshow\n", prefs);
		Assert.Contains("[audio] ASMusic stops", first);
		string[] shows = ExampleRun.Shows(first);
		Assert.Contains("buttonHowToOffRenderer buttonMusicOffRenderer buttonSoundOffRenderer", shows[1]);
		Assert.Contains("how-to 0 music 0 sound 0", shows[1]);
		// Reuses the prefs from the first run: it shows the options as that run left them, clears
		// data and confirms the alert, shows again, then escapes to the main menu.
		string second = ExampleRun.Run(toOptions + "show\ntap buttonClearDataRenderer\nwait 1\nalert Clear\nwait 1\nshow\nkey escape\nwait 3\n", prefs);
		shows = ExampleRun.Shows(second);
		// No music starts before the first show, because the music-off choice was read back from
		// the prefs.
		Assert.DoesNotContain("[audio] ASMusic plays", shows[0]);
		Assert.Contains("how-to 0 music 0 sound 0", shows[1]);
		Assert.Contains("[alert] Clear Data", shows[1]);
		// After Clear Data the options are back to 1 and no Off button remains, while the 777
		// coins and coin level 3 are kept.
		Assert.Contains("coins 777, levels: coins 3", shows[2]);
		Assert.Contains("how-to 1 music 1 sound 1", shows[2]);
		Assert.DoesNotContain("OffRenderer", shows[2]);
		Assert.Contains("screen: MAIN", shows[2]);
	}
}
