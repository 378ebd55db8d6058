/*
 * Plays scripted runs through ExampleRun and reads the runner's position, state, score and coins
 * from the text printed at each show command. Each test checks movement, pick-ups, deaths, pause
 * or game over by comparing those show snapshots and the sounds logged between them.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>Runs on the example's street. The engine stand-in's Random is seeded, so a script always plays the same run.</summary>
public class RunTests
{
	static string Run(string commands, params string[] prefs)
	{
		// With no prefs given, the run gets howToOn=0, so the how-to panels tested in StreetTests
		// don't pause it.
		return ExampleRun.Run(commands, ExampleRun.Prefs(prefs.Length == 0 ? new[] { "howToOn=0" } : prefs));
	}

	/// <summary>The runner's x, y and z, its state and the run's score and coins, from a show.</summary>
	static (float x, float y, float z, string state, int score, int coins) Runner(string show)
	{
		// The pattern takes x, y and z as non-space tokens, then the state word, score and coins,
		// and skips the distance. A failed match fails the test and prints the whole show.
		Match m = Regex.Match(show, @"runner at \((\S+), (\S+), (\S+)\), (\w+), distance \d+m, score (\d+), coins (\d+)");
		Assert.True(m.Success, show);
		// The invariant culture makes "2.8" parse the same under any locale.
		Func<int, float> number = i => float.Parse(m.Groups[i].Value, CultureInfo.InvariantCulture);
		return (number(1), number(2), number(3), m.Groups[4].Value, int.Parse(m.Groups[5].Value), int.Parse(m.Groups[6].Value));
	}

	[Fact]
	public void RunStartsTheMusicTheScoreAndASixSecondHelmetOffer()
	{
		// Judging by the assertions, element 0 of the shows is the output before the first show,
		// and element n runs from the nth show up to the next one. The waits put the snapshots at
		// 0.5 s, 2.5 s and 8.5 s into the run.
		string[] shows = ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 0.5\nshow\nwait 2\nshow\nwait 6\nshow\n"));
		Assert.Contains("textLoading: Loading...", shows[1]);
		Assert.Contains("[audio] ASMusic stops", shows[1]);
		// The music stops while loading and plays again only after the PLAY screen appears.
		Assert.Matches(@"screen: PLAY\n(.*\n)*\[audio\] ASMusic plays", shows[1]);
		Assert.Contains("textPlayScore: 0", shows[2]);
		Assert.Contains("buttonLifeUpInGameRenderer", shows[2]);
		Assert.Equal("LIVE", Runner(shows[2]).state);
		// The helmet offer is shown at 2.5 s but is gone by 8.5 s.
		Assert.DoesNotContain("buttonLifeUpInGameRenderer", shows[3]);
	}

	[Fact]
	public void SwipesMoveTheRunnerToTheNextLaneAndMakeItJumpAndSlide()
	{
		string[] shows = ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 2\nswipe left\nwait 0.5\nshow\nswipe right\nwait 0.2\nswipe right\nwait 0.5\nshow\n"
			+ "swipe up\nwait 0.3\nshow\nwait 1\nswipe down\nwait 0.3\nshow\n"));
		// One swipe left moves the runner from the centre to x 2.8. The two later swipes right
		// take it through 0 to -2.8.
		Assert.Equal(2.8f, Runner(shows[1]).x);
		Assert.Equal(-2.8f, Runner(shows[2]).x);
		Assert.Contains("[sound] Audio/SFX/player_move", shows[0]);
		// The swipe up comes after the second show, so its jump sound lands in element 2.
		Assert.Contains("[sound] Audio/SFX/player_jump", shows[2]);
		Assert.True(Runner(shows[3]).y > 1);
		Assert.Contains("[sound] Audio/SFX/player_dash", shows[3]);
		// A swipe down 1.3 s after the jump brings the runner back to y 0 within 0.3 s.
		Assert.Equal(0f, Runner(shows[4]).y);
	}

	[Fact]
	public void AReversedSwipeReturnsToTheLaneAndAJumpDuringASlideTakesOver()
	{
		// The swipe right comes straight after the swipe left, before the lane change can finish.
		string[] shows = ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 2\nswipe left\nswipe right\nwait 1\nshow\nswipe down\nwait 0.1\nswipe up\nwait 0.3\nshow\n"));
		Assert.Equal(0f, Runner(shows[1]).x);
		// The jump pressed 0.1 s into the slide plays after the dash sound and still lifts the
		// runner above y 1.
		Assert.Matches(@"player_dash\n(.*\n)*\[sound\] Audio/SFX/player_jump", shows[1]);
		Assert.True(Runner(shows[2]).y > 1);
	}

	/// <summary>A run played by dodging and steering to the pick-ups, with every coin value on sale.</summary>
	[Fact]
	public void CoinsStarsAndMagnetsAreCollectedWhenRunOver()
	{
		// The pipes become newlines below. The waits are timed to this run's layout, so changing
		// any of them shifts where the runner is when it swipes.
		string steering = "wait 9|key escape|wait 3.5|tap buttonStartRenderer|wait 2|tap buttonRunRenderer|wait 2|tap buttonLifeUpInGameRenderer|wait 1|"
			+ "tap buttonShotgunInGameRenderer|wait 28.6|swipe right|wait 1.9|swipe left|wait 0.2|swipe right|wait 0.8|swipe left|wait 1.6|swipe right|"
			+ "wait 0.2|swipe left|wait 0.2|swipe right|wait 7.3|swipe left|wait 5|swipe right|wait 0.6|swipe left|wait 0.2|swipe right|wait 0.2|swipe left|show";
		string output = Run(steering.Replace('|', '\n') + "\n", "howToOn=0", "coinsLevel=6", "starsFrequencyLevel=6", "magnetDurationLevel=6");
		int pickedCoins = Regex.Matches(output, "bonus_coin").Count;
		Assert.Contains("[sound] Audio/SFX/bonus_magnet", output);
		Assert.Contains("[sound] Audio/SFX/bonus_star", output);
		var runner = Runner(ExampleRun.Shows(output)[1]);
		Assert.Equal("LIVE", runner.state);
		// A star is worth 50 coins, as the game-over stats print it. Coins above pick-ups plus 50
		// means that at coinsLevel 6 a coin pick-up is worth more than one coin.
		Assert.True(runner.coins - 50 > pickedCoins, runner.coins + " coins from " + pickedCoins + " pick-ups and a star");
		Assert.True(runner.score > pickedCoins + 50);
	}

	[Fact]
	public void RunningIntoAnObstacleKillsTheRunnerAndEndsTheRun()
	{
		// Without any steering, the runner hits an obstacle within 40 s and the game-over screen
		// follows the hit sound.
		string output = Run(ExampleRun.ToRun + "wait 40\nshow\n");
		Assert.Matches(@"\[sound\] Audio/SFX/obstacle_hit\n(.*\n)*screen: GAMEOVER", output);
		Assert.Equal("DEAD", Runner(ExampleRun.Shows(output)[1]).state);
	}

	[Fact]
	public void GameOverShowsTheStatsAddsTheCoinsOnceAndOffersRetryAndTheMenu()
	{
		string prefs = ExampleRun.Prefs("howToOn=0");
		string output = ExampleRun.Run(ExampleRun.ToRun + "wait 2.5\ntap buttonShotgunInGameRenderer\nwait 45\nshow\ntap buttonRetryRenderer\nwait 4\nshow\n"
			+ "wait 45\nshow\ntap buttonMenu02Renderer\nwait 4\nshow\n", prefs);
		string[] shows = ExampleRun.Shows(output);
		// The total of 26 is the one zombie's 25 points plus the one coin.
		Assert.Contains("textStatBonusPlaytime: Distance : 457m\ntextStatEnemiesKilled: Zombies : 1 x 25 pts\ntextStatStarsPicked: : 0 x 50 coins\n"
			+ "textStatCoinsCollected: : +1 coins\ntextStatTotalScore: Total Score : 26 pts", shows[1]);
		// The shotgun count of 29 follows the single shotgun tap; ShopTests sees 30 when no count
		// is saved.
		Assert.Contains("coins 1, levels: coins 1 stars 1 magnet 1 skate 1, chainsaw 18 shotgun 29", shows[1]);
		// Retry starts a fresh run with a score of 0.
		Assert.Equal(0, Runner(shows[2]).score);
		Assert.Equal("LIVE", Runner(shows[2]).state);
		Assert.Contains("screen: GAMEOVER", shows[3]);
		// After a second game over and the menu, the wallet still reads 1, so the first run's coin
		// was added only once.
		Assert.Contains("coins 1,", shows[3]);
		Assert.Matches(@"screen: MAIN\n(.*\n)*\[audio\] ASMusic plays", shows[3]);
		Assert.Contains("availableCoins=1", File.ReadAllLines(prefs));
		Assert.Contains("shotgunCount=29", File.ReadAllLines(prefs));
		// A new session started from the same prefs file loads the saved coin.
		Assert.Contains("coins 1,", ExampleRun.Run("wait 6\nshow\n", prefs));
	}

	[Fact]
	public void PauseFreezesTheRunUntilResumeAndItsMenuLeavesTheRun()
	{
		string[] shows = ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 3\ntap buttonPauseRenderer\nwait 1\nshow\nwait 2\nshow\ntap buttonResume01Renderer\nwait 2\nshow\n"
			+ "key escape\nwait 1\ntap buttonMenu01Renderer\nwait 3\nshow\n"));
		Assert.Contains("screen: PAUSE", shows[0]);
		Assert.Contains("[audio] ASMusic pauses", shows[0]);
		Assert.Contains("textPause: PAUSE", shows[2]);
		// While paused, z stays the same across 2 s. After resuming, the runner covers more than
		// 10 units of -z in 2 s.
		Assert.Equal(Runner(shows[1]).z, Runner(shows[2]).z);
		Assert.True(Runner(shows[3]).z < Runner(shows[2]).z - 10);
		Assert.Matches(@"screen: PAUSE\n(.*\n)*screen: MAIN", shows[3]);
	}

	/// <summary>The skate after a helmet death also shows what the skate does against what kills a runner without it.</summary>
	[Fact]
	public void AHelmetTakenInTimeRecreatesTheRunnerOnTheSkateAfterItsFirstDeath()
	{
		string prefs = ExampleRun.Prefs("howToOn=0");
		string output = ExampleRun.Run(ExampleRun.ToRun + "wait 2\ntap buttonLifeUpInGameRenderer\nwait 1\nshow\nwait 39\nshow\n", prefs);
		Assert.Contains("helmets 2,", ExampleRun.Shows(output)[1]);
		// The first hit is absorbed: the runner becomes invincible and smashes a zombie. A later
		// crash and a second hit end the run. Tapping the helmet leaves 2, which is saved as
		// lifeCount=2.
		Assert.Matches(@"obstacle_hit\n\[sound\] Audio/SFX/player_invincibility\n\[sound\] Audio/SFX/zombie_smash\n(.*\n)*.*player_crash\n(.*\n)*.*obstacle_hit\n(.*\n)*screen: GAMEOVER", output);
		Assert.Contains("lifeCount=2", File.ReadAllLines(prefs));
	}
}
