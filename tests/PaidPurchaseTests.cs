/*
 * Drives the game through console commands into the coin shop, marks one pack as paid in the
 * billing layer and taps that pack twice. Console output is captured to check the order of the
 * billing and alert lines, the wallet and the saved prefs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class PaidPurchaseTests
{
	[Fact]
	public void APackThatATestMarksPaidIsConsumedAndCreditedOnce()
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		// The game reports billing calls, alerts and screens on the console. The finally block
		// puts the original writer back even if a command throws.
		Console.SetOut(output);
		string prefs = ExampleRun.Prefs("availableCoins=10");
		try
		{
			Program.Start(prefs);
			foreach (string line in (ExampleRun.ToStage + "tap buttonShopRenderer\nwait 2\ntap buttonBuyCoinsRenderer\nwait 2\n").Split('\n')) Program.Command(line);
			// Only pack 03 is marked paid. The first tap is consumed and credited, and the final
			// assertions show that a second tap fails as an unpaid purchase.
			GoogleIAB.MarkPaid("zafterme_buy.coins.03");
			foreach (string line in "tap buttonCoinsPurchase03Renderer\nwait 1\nalert Ok\nwait 1\ntap buttonCoinsPurchase03Renderer\nwait 1\n".Split('\n')) Program.Command(line);
		}
		finally { Console.SetOut(console); }
		Assert.Contains("[billing] purchase zafterme_buy.coins.03\n[billing] consume zafterme_buy.coins.03\n[alert] Purchase Done", output.ToString());
		Assert.Contains("[alert] New Reward: | You earned 40000 Coins!!", output.ToString());
		Assert.EndsWith("[billing] purchase zafterme_buy.coins.03\n[alert] Purchase Failed | Your recent purchase has failed! Please try later. | Ok\n", output.ToString());
		// 40010 is the starting 10 coins plus the 40000 from the pack, so the pack was credited
		// exactly once.
		Assert.Equal(40010, LoopHandler.availableCoins);
		Assert.Contains("availableCoins=40010", File.ReadAllLines(prefs));
	}
}
