/*
 * Loads a text object with a SimpleTextHandler and steps its fades frame by frame. The tests check
 * how state and material alpha behave for a title that holds after fading in and for a message
 * that fades out by itself.
 */
using UnityEngine;
using Xunit;

public class SimpleTextHandlerTests
{
	static SimpleTextHandler Load(bool autoFadeOut)
	{
		SimpleTextHandler text = null;
		// autoFadeOut is set inside the load callback, before the handler runs its first frame.
		InProcess.Load(() => { text = InProcess.Text("text").gameObject.AddComponent<SimpleTextHandler>(); text.autoFadeOut = autoFadeOut; });
		return text;
	}

	[Fact]
	public void ATitleFadesInDuringAPausePassesDoneAndStaysShownAfterClear()
	{
		SimpleTextHandler title = Load(false);
		// The pause flag is set for the whole fade, so the fade-in also advances while the game is
		// paused.
		LoopHandler.gameInPause = true;
		Assert.Equal(0f, title.renderer.material.color.a);
		title.Init(SimpleTextHandler.START_FADE_IN);
		int frames = 0;
		while (title.state != SimpleTextHandler.DONE && frames++ < 60) InProcess.Frames(1);
		LoopHandler.gameInPause = false;
		Assert.Equal(SimpleTextHandler.DONE, title.state);
		title.Clear();
		Assert.Equal(SimpleTextHandler.NONE, title.state);
		// Clear after DONE keeps the title fully opaque.
		Assert.Equal(1f, title.renderer.material.color.a);
	}

	[Fact]
	public void AMessageFadesOutByItselfAndOneClearedMidFadeIsHidden()
	{
		SimpleTextHandler message = Load(true);
		message.Init(SimpleTextHandler.START_FADE_IN);
		// 70 frames are enough for the fade in and the automatic fade out, which end at NONE with
		// alpha 0.
		InProcess.Frames(70);
		Assert.Equal(SimpleTextHandler.NONE, message.state);
		Assert.Equal(0f, message.renderer.material.color.a);
		message.Init(SimpleTextHandler.START_FADE_IN);
		InProcess.Frames(5);
		Assert.True(message.renderer.material.color.a > 0);
		message.Clear();
		// A Clear during the fade-in hides the message at once.
		Assert.Equal(0f, message.renderer.material.color.a);
	}
}
