using UnityEngine;
using Xunit;

public class ElementHandlerTests
{
	/// <summary>A swerving car spawned facing left, still on the road after the runner has turned up the street.</summary>
	[Fact]
	public void ASwervingCarKeepsTheLimitsOfItsOwnDirectionAfterTheRunnerTurns()
	{
		ElementHandler car = null;
		InProcess.Load(() =>
		{
			GameObject body = new GameObject("car");
			body.AddComponent<BoxCollider>().isTrigger = true;
			body.AddComponent<AudioSource>();
			car = body.AddComponent<ElementHandler>();
			car.type = ElementHandler.TYPE_CAR_2;
			car.frontRightWheel = new GameObject("frontRightWheel").transform;
			car.frontLeftWheel = new GameObject("frontLeftWheel").transform;
			car.backRightWheel = new GameObject("backRightWheel").transform;
			car.backLeftWheel = new GameObject("backLeftWheel").transform;
		});
		LoopHandler.gameInPause = false;
		LoopHandler.enableSound = 0;
		InProcess.Frames(1);
		PlayerHandler.currentDir = PlayerHandler.DIR_LEFT;
		car.InitElement(Vector3.zero);
		PlayerHandler.currentDir = PlayerHandler.DIR_UP;
		// The swerve eases out a few degrees past each limit of 270 +- 30 before it turns back.
		for (int i = 0; i < 90; i++)
		{
			InProcess.Frames(1);
			Assert.InRange(car.transform.localEulerAngles.y, 230f, 310f);
		}
	}
}
