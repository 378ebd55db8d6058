/*
 * Drives the stage screen, the item shop and the coin shop through console commands. Prefs files
 * are seeded with coins and levels, and the tests check the alerts, the screen sequence, the shown
 * costs and what is written back to prefs.
 */
using System.IO;
using Xunit;

public class ShopTests
{
	/// <summary>
	/// Shared prefix of commands that opens the item shop from the stage screen.
	/// </summary>
	const string ToItems = ExampleRun.ToStage + "tap buttonShopRenderer\nwait 2\n";

	[Fact]
	public void TheStageScreenShowsTheCoinsPaysForAWatchedVideoAndTellsWhatRemoveAdsNeeds()
	{
		string prefs = ExampleRun.Prefs("availableCoins=100");
		string output = ExampleRun.Run(ExampleRun.ToStage + "show\ntap buttonFreeCoinsRenderer\nwait 1\nalert Ok\ntap buttonRemoveAdsRenderer\nwait 1\nalert Ok\n"
			+ "tap buttonShopRenderer\nwait 2\nkey escape\nwait 2\nkey escape\nwait 2\n", prefs);
		// The reward is read from the ads class so the expected alert and wallet follow whatever
		// value it holds.
		int reward = ChartboostAndroid.REWARDED_VIDEO_COINS;
		Assert.Contains("textCoinsAvailable01: 100", output);
		Assert.Contains("[ads] chartboost show rewarded video Default\n[alert] New Reward: | You earned " + reward + " Coins!! | Ok", output);
		Assert.Contains("availableCoins=" + (100 + reward), File.ReadAllLines(prefs));
		// With only 100 coins, remove-ads only states its 40000-coin price.
		Assert.Contains("[alert] Remove All Ads | Earn 40000 coins", output);
		// Button sounds are stripped so that leaving the shop shows the SHOP_ITEMS and STAGE
		// screens back to back.
		Assert.Contains("screen: SHOP_ITEMS\nscreen: STAGE", output.Replace("[sound] Audio/SFX/ui_button_pressed\n", ""));
		// Interstitial request lines are removed before checking that the two escapes end at the
		// main screen and quit.
		Assert.EndsWith("screen: MAIN\n[alert] review asked\n[ads] chartboost cache more apps Default\n[play games] silent sign-in skipped\n[app] quit\n", output.Replace("[ads] admob interstitial requested\n[ads] chartboost cache interstitial Default\n", ""));
	}

	[Fact]
	public void RemovingTheAdsSpendsFortyThousandCoinsForGood()
	{
		string prefs = ExampleRun.Prefs("availableCoins=45000");
		string output = ExampleRun.Run(ExampleRun.ToStage + "tap buttonRemoveAdsRenderer\nwait 1\nalert Remove Now!\nwait 1\nshow\n", prefs);
		string[] shows = ExampleRun.Shows(output);
		Assert.Contains("[alert] Remove All Ads | You can remove all Ads from the game! | Remove Now! | Cancel", shows[0]);
		// 45000 minus the 40000 price leaves 5000. The removal is saved, because a second session
		// loads without the button or any admob calls.
		Assert.Contains("coins 5000,", shows[1]);
		Assert.Contains("ads removed", shows[1]);
		Assert.DoesNotContain("buttonRemoveAdsRenderer", shows[1]);
		string again = ExampleRun.Run(ExampleRun.ToStage + "show\n", prefs);
		Assert.Contains("ads removed", again);
		Assert.DoesNotContain("buttonRemoveAdsRenderer", again);
		Assert.DoesNotContain("admob", again);
	}

	[Fact]
	public void TheItemShopSellsUpgradesUpToTheirMaximumAndSendsThoseShortOfCoinsToTheCoinShop()
	{
		string prefs = ExampleRun.Prefs("availableCoins=3000", "coinsLevel=5", "chainsawCount=5");
		string output = ExampleRun.Run(ToItems + "show\ntap buttonItemPurchase01Renderer\nwait 1\ntap buttonItemPurchase01Renderer\nwait 1\nshow\n"
			+ "tap buttonItemPurchase05Renderer\nwait 1\ntap buttonItemPurchase04Renderer\nwait 1\ntap buttonItemPurchase07Renderer\nwait 1\nshow\n"
			+ "tap buttonItemPurchase02Renderer\nwait 1\nalert Get Coins!\nwait 2\n", prefs);
		string[] shows = ExampleRun.Shows(output);
		// At coinsLevel 5, item 01 costs 1250, and item 04 also shows 1250.
		Assert.Contains("textItem01Cost: 1250\n", shows[1]);
		Assert.Contains("textItem04Cost: 1250\n", shows[1]);
		Assert.Contains("textItem01Cost: max\n", shows[2]);
		// 3000 - 1250 = 1750 after the first tap raises coinsLevel to 6. The second tap buys
		// nothing because the item now shows max.
		Assert.Contains("coins 1750, levels: coins 6", shows[2]);
		// Items 05, 04 and 07 together cost 1750 - 80 = 1670. The taps raise the skate to 2, the
		// chainsaw from 5 to 6 and the helmets to 4.
		Assert.Contains("coins 80, levels: coins 6 stars 1 magnet 1 skate 2, chainsaw 6 shotgun 30 helmets 4", shows[3]);
		// With 80 coins left, item 02 raises a shortfall alert, and its Get Coins! button leads to
		// the coin shop.
		Assert.Contains("[alert] Need more Coins? | Earn 750 coins to upgrade. | Ok | Get Coins!", shows[3]);
		Assert.EndsWith("screen: SHOP_COINS\n[app] quit\n", shows[3]);
		string[] saved = File.ReadAllLines(prefs);
		Assert.Contains("availableCoins=80", saved);
		Assert.Contains("coinsLevel=6", saved);
		Assert.Contains("chainsawCount=6", saved);
		Assert.Contains("lifeCount=4", saved);
	}

	[Fact]
	public void EveryCoinPackGoesToBillingWhichAnswersUnpaid()
	{
		string buyAll = "";
		// Each of the five packs gets a tap, a wait and an Ok for the failure alert.
		for (int pack = 1; pack <= 5; pack++) buyAll += "tap buttonCoinsPurchase0" + pack + "Renderer\nwait 1\nalert Ok\n";
		string output = ExampleRun.Run(ToItems + "tap buttonBuyCoinsRenderer\nwait 2\n" + buyAll + "show\nkey escape\nwait 2\n", ExampleRun.Prefs("availableCoins=10"));
		for (int pack = 1; pack <= 5; pack++) Assert.Contains("[billing] purchase zafterme_buy.coins.0" + pack + "\n[alert] Purchase Failed", output);
		// This message would appear if an alert command found no dialog, so every tap opened one.
		Assert.DoesNotContain("alert: no open dialog", output);
		// Unpaid packs leave the wallet at its starting 10 coins.
		Assert.Contains("coins 10,", ExampleRun.Shows(output)[1]);
		Assert.EndsWith("screen: SHOP_ITEMS\n[app] quit\n", output.Replace("[sound] Audio/SFX/ui_button_pressed\n", ""));
	}
}
