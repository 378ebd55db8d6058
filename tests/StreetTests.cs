/*
 * Plays runs on the example street through ExampleRun, and a few with a spawned runner and fake
 * touches. The tests check the in-run item buttons, the turns at the crossing, the gallery dip,
 * the slide's hitbox and the how-to panel sequence. Most checks read the "runner at" line of a
 * show.
 */
using System.IO;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

/// <summary>The run's extras on the example's street: items, the crossing, the gallery and the how-to panels.</summary>
public class StreetTests
{
	/// <summary>
	/// Unlike RunTests, no default prefs are added, so each test states howToOn itself.
	/// </summary>
	static string Run(string commands, params string[] prefs) { return ExampleRun.Run(commands, ExampleRun.Prefs(prefs)); }

	/// <summary>
	/// Keeps only the runner line and whatever follows it on that line, including camera and
	/// facing.
	/// </summary>
	static string Runner(string show) { return Regex.Match(show, "runner at .*").Value; }

	[Fact]
	public void TheSkateAndTheChainsawAreOfferedAtAStopAndTurnOnWhenTapped()
	{
		string skate = Run("wait 9\nkey escape\nwait 3.1\ntap buttonStartRenderer\nwait 2\ntap buttonRunRenderer\nwait 2.5\nshow\n"
			+ "tap buttonInvincibilityInGameRenderer\nwait 1\n", "howToOn=0", "invincibilityDurationLevel=6");
		// invincibilityDurationLevel 6 is shown as a 7-second skate.
		Assert.Contains("textInvincibilityCount: x 7 sec", skate);
		Assert.Contains("[sound] Audio/SFX/ui_button_special_pressed\n[sound] Audio/SFX/player_invincibility", skate);
		string prefs = ExampleRun.Prefs("howToOn=0", "shotgunCount=0");
		// shotgunCount=0 leaves the chainsaw as the only weapon in play.
		string[] shows = ExampleRun.Shows(ExampleRun.Run(ExampleRun.ToRun + "wait 2.5\ntap buttonChainsawInGameRenderer\nwait 0.3\nshow\nwait 28.2\nshow\nwait 30\n", prefs));
		Assert.Contains("textShootLeft: [ 3 ]", shows[1]);
		Assert.Contains("[sound] Audio/SFX/zombie_smash", shows[1]);
		// Each smashed zombie takes one from the count in brackets, from 3 to 2.
		Assert.Contains("textZombieMsg: Zombie smashed!\ntextZombieCount: x 1\ntextShootLeft: [ 2 ]", shows[2]);
		// The chainsaw stock the run leaves is saved as chainsawCount=17.
		Assert.Contains("chainsaw 17 shotgun 0", shows[2]);
		Assert.Contains("chainsawCount=17", File.ReadAllLines(prefs));
	}

	[Fact]
	public void AtTheCrossingASideLaneTurnsThatWayWithTheCameraAndTheCentreGoesStraight()
	{
		// The same 19.5 s swipe goes each way, plus a control run with no swipe, and each is read
		// 4.5 s later.
		string left = Runner(ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 19.5\nswipe left\nwait 4.5\nshow\n", "howToOn=0"))[1]);
		string right = Runner(ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 19.5\nswipe right\nwait 4.5\nshow\n", "howToOn=0"))[1]);
		string straight = Runner(ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 24.5\nshow\n", "howToOn=0"))[1]);
		// A left turn ends near x 40-49 facing 90 and a right turn near x -40 to -49 facing 270.
		// The centre lane keeps facing 180 and goes further down -z.
		Assert.Matches(@"runner at \(4\d\.\d, 0\.0, -30\d\.\d\), LIVE.* facing 90$", left);
		Assert.Matches(@"runner at \(-4\d\.\d, 0\.0, -30\d\.\d\), LIVE.* facing 270$", right);
		Assert.Matches(@"runner at \(-?0\.0, 0\.0, -3[4-9]\d\.\d\), LIVE.* facing 180$", straight);
	}

	[Fact]
	public void BeforeTheGalleryTheRunnerIsPulledToTheCentreThenRunsDownIntoItAndClimbsOut()
	{
		string[] shows = ExampleRun.Shows(Run(ExampleRun.ToRun + "wait 3\nswipe left\nwait 1\nshow\nwait 6.5\nshow\nwait 5\nshow\nwait 6\nshow\n", "howToOn=0"));
		// The runner is in the left lane at x 2.8 before it is pulled back to the centre.
		Assert.StartsWith("runner at (2.8, 0.0,", Runner(shows[1]));
		Assert.StartsWith("runner at (0.0, 0.0,", Runner(shows[2]));
		// Inside the gallery the runner is at y -8.9 and the camera at y -4.9. After climbing out,
		// the runner is back at 0 and the camera at 4.0.
		Assert.Matches(@"runner at \(-?0\.0, -8\.9, .*camera at \(0\.0, -4\.9,", Runner(shows[3]));
		Assert.Matches(@"runner at \(-?0\.0, 0\.0, .*camera at \(0\.0, 4\.0,", Runner(shows[4]));
	}

	/// <summary>A gallery trigger short enough that the runner, set back on entering, leaves it on the next frame.</summary>
	[Fact]
	public void ASlideThatReachesAGalleryTriggerRunsToItsEndAndTheRunnerStandsAgain()
	{
		Transform prefab = InProcess.RunnerPrefab();
		StageHandler.playerRecreated = false;
		Transform runner = (Transform)Object.Instantiate(prefab, prefab.position, prefab.rotation);
		// The runner's box collider is read so the test can watch the slide shrink it and restore
		// it.
		BoxCollider hitbox = ((PlayerHandler)runner.GetComponent(typeof(PlayerHandler))).playerBoxCollider;
		InProcess.Frames(30);
		foreach (TouchPhase phase in new[] { TouchPhase.Began, TouchPhase.Moved, TouchPhase.Ended })
		{
			// The touch starts at y 240 and moves and ends at y 120, a 120-pixel drag down that
			// counts as a swipe down.
			Input.touches = new[] { new Touch { fingerId = 0, position = new Vector2(400, phase == TouchPhase.Began ? 240 : 120), phase = phase } };
			InProcess.Frames(1);
		}
		// Touches are cleared so the next frames see no finger.
		Input.touches = new Touch[0];
		// During the slide the hitbox is 0.4 high.
		Assert.Equal(0.4f, hitbox.size.y);
		GameObject gallery = new GameObject("GALLERY");
		gallery.layer = StageHandler.GALLERY;
		BoxCollider box = gallery.AddComponent<BoxCollider>();
		box.isTrigger = true;
		// The box is 2 deep, short enough that the runner leaves it on the next frame.
		box.size = new Vector3(12, 14, 2);
		gallery.transform.position = runner.position;
		InProcess.Frames(60);
		// After the slide has run its course through the gallery trigger, the hitbox returns to
		// its standing height of 1.5.
		Assert.Equal(1.5f, hitbox.size.y);
	}

	[Fact]
	public void TheHowToPanelsPauseTheFirstRunOneAfterAnotherUntilHowToSwitchesItselfOff()
	{
		// Fresh prefs have how-to on, so the first run shows the panels.
		string prefs = ExampleRun.NewPrefs();
		string resumes = "";
		// Nine rounds of showing the current panel and tapping resume.
		for (int i = 0; i < 9; i++) resumes += "show\ntap buttonResume02Renderer\nwait 1\n";
		string[] shows = ExampleRun.Shows(ExampleRun.Run(ExampleRun.ToRun + "wait 3\n" + resumes + "show\n", prefs));
		for (int i = 0; i < 9; i++)
		{
			Assert.Contains("how-to panel: " + i + "\n", shows[i + 1]);
			// The runner stays at z -7 through every panel, so each panel pauses the run.
			Assert.Contains("runner at (0.0, 0.0, -7.0)", shows[i + 1]);
		}
		Assert.DoesNotContain("how-to panel", shows[10]);
		// After the ninth panel, how-to turns itself off and the setting is saved.
		Assert.Contains("how-to 0", shows[10]);
		Assert.Contains("howToOn=0", File.ReadAllLines(prefs));
		Assert.DoesNotContain("how-to panel", ExampleRun.Run(ExampleRun.ToRun + "wait 3\nshow\n", prefs));
		// Switches how-to off from the credits screen, then continues the usual path from the main
		// menu into a run.
		string optionsOff = ExampleRun.Run(ExampleRun.ToMain + "tap buttonCreditsRenderer\nwait 2\ntap buttonHowToOnRenderer\nwait 1\nkey escape\nwait 3\n" + ExampleRun.ToRun.Substring(ExampleRun.ToMain.Length) + "wait 3\nshow\n");
		Assert.Contains("runner at", optionsOff);
		Assert.DoesNotContain("how-to panel", optionsOff);
	}
}
