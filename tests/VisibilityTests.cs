/*
 * Puts a camera and a coin pick-up in a loaded scene, places the coin ahead of and then behind the
 * camera, and checks when the coin is freed for reuse and its root deactivated.
 */
using UnityEngine;
using Xunit;

public class VisibilityTests
{
	[Fact]
	public void APickUpIsFreedForReuseOnceSeenAndLeftBehindButNotBeforeItWasSeen()
	{
		BonusHandler coin = null;
		Transform camera = null;
		InProcess.Load(() =>
		{
			camera = InProcess.Camera(new Vector3(0, 4, 5));
			GameObject body = new GameObject("coin");
			body.transform.parent = new GameObject("coinRoot").transform;
			body.AddComponent<MeshRenderer>();
			coin = body.AddComponent<BonusHandler>();
			coin.shadowTransform = new GameObject("shadow").transform;
		});
		LoopHandler.gameInPause = false;
		InProcess.Frames(1);
		// Three frames with the coin 25 units ahead of the camera, which sits at z 5, don't free
		// it.
		coin.InitElement(new Vector3(0, 0, 30), Vector3.zero);
		InProcess.Frames(3);
		Assert.False(coin.isFree);
		// Placed 25 units behind the camera before it was ever seen, the coin is still not freed.
		coin.InitElement(new Vector3(0, 0, -20), Vector3.zero);
		InProcess.Frames(3);
		Assert.False(coin.isFree);
		// Moving the camera to z -40 brings the coin into view and then puts it 20 units behind
		// the camera.
		camera.position = new Vector3(0, 4, -40);
		InProcess.Frames(1);
		Assert.True(coin.isFree);
		// Freeing also deactivates the parent coinRoot.
		Assert.False(coin.transform.parent.gameObject.activeSelf);
	}
}
