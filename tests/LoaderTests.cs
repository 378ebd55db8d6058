/*
 * Runs the example with three shows, two and then three seconds apart, and checks that the loading
 * text is up at the start and after two seconds but gone after five; shows[0] is what printed
 * before the first show, so there are four parts.
 */
using Xunit;

public class LoaderTests
{
	[Fact]
	public void TheLoaderShowsItsTextThenLoadsTheGameAndDropsIt()
	{
		string output = ExampleRun.Run("show\nwait 2\nshow\nwait 3\nshow\n");
		string[] shows = ExampleRun.Shows(output);
		Assert.Equal(4, shows.Length);
		Assert.Contains("loadingTextMesh: Loading...", shows[1]);
		Assert.Contains("timerTextMesh:", shows[1]);
		Assert.Contains("loadingTextMesh: Loading...", shows[2]);
		Assert.DoesNotContain("loadingTextMesh", shows[3]);
		Assert.DoesNotContain("[exception]", output);
	}
}
