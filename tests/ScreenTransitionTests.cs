/*
 * Drives a fade-out frame by frame on a bare screen object and checks its state sequence:
 * START_FADE_OUT, then COMPLETE_FADE_OUT, then DONE, then NONE, one frame apart after completion.
 */
using UnityEngine;
using Xunit;

public class ScreenTransitionTests
{
	[Fact]
	public void AFadeOutReportsItsOwnCompletionThenDoneAndClears()
	{
		ScreenTransition fade = null;
		InProcess.Load(() => { fade = new GameObject("screen").AddComponent<ScreenTransition>(); fade.screenTransform = fade.transform; });
		fade.Init(ScreenTransition.START_FADE_OUT, 0, 2.5f, 0);
		int frames = 0;
		while (fade.state == ScreenTransition.START_FADE_OUT && frames++ < 60) InProcess.Frames(1);
		Assert.Equal(ScreenTransition.COMPLETE_FADE_OUT, fade.state);
		// When the fade-out completes, the screen transform sits at x 1.
		Assert.Equal(1f, fade.transform.position.x);
		InProcess.Frames(1);
		Assert.Equal(ScreenTransition.DONE, fade.state);
		InProcess.Frames(1);
		Assert.Equal(ScreenTransition.NONE, fade.state);
	}
}
