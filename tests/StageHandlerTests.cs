/*
 * Builds a StageHandler beside a Camera object, sets the static wallet, weapon counts and run
 * coins directly, and checks that SaveData merges them into the wallet and the prefs file.
 */
using System.IO;
using UnityEngine;
using Xunit;

public class StageHandlerTests
{
	[Fact]
	public void SaveDataAddsTheRunsCoinsToTheWalletAndSavesThemWithTheWeaponsLeft()
	{
		StageHandler stage = null;
		// A Camera object is created before the stage handler.
		string prefs = InProcess.Load(() => { new GameObject("Camera"); stage = new GameObject("stage").AddComponent<StageHandler>(); });
		LoopHandler.availableCoins = 100;
		LoopHandler.chainsawCount = 4;
		LoopHandler.shotgunCount = 7;
		ScoreHandler.coinsCollectedCount = 25;
		stage.SaveData();
		// 100 in the wallet plus 25 collected in the run gives 125.
		Assert.Equal(125, LoopHandler.availableCoins);
		string[] saved = File.ReadAllLines(prefs);
		Assert.Contains("availableCoins=125", saved);
		Assert.Contains("chainsawCount=4", saved);
		Assert.Contains("shotgunCount=7", saved);
	}
}
