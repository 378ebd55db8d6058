/*
 * Spawns a runner prefab recreated on the skate and moves a trigger car onto it twice. The first
 * contact, early on, leaves the runner alive; the second, later contact kills it by vehicle while
 * invincibility is still on.
 */
using UnityEngine;
using Xunit;

public class SkateTests
{
	/// <summary>A runner recreated on the skate, as after a helmet death, with the longest skate on sale.</summary>
	[Fact]
	public void TheSkateShieldsFromVehiclesOnlyForItsFirstTwoSeconds()
	{
		Transform prefab = InProcess.RunnerPrefab();
		// Level 6 gives the longest skate; in StreetTests it shows as 7 seconds.
		LoopHandler.invincibilityDurationLevel = 6;
		StageHandler.playerRecreated = true;
		Transform runner = (Transform)Object.Instantiate(prefab, prefab.position, prefab.rotation);
		GameObject car = new GameObject("car");
		// The ENEMY_02 layer is what makes the box count as a vehicle.
		car.layer = StageHandler.ENEMY_02;
		BoxCollider box = car.AddComponent<BoxCollider>();
		box.isTrigger = true;
		box.size = new Vector3(2, 2, 2);
		// 30 frames pass before the first contact, which still falls within the skate's vehicle
		// shield.
		InProcess.Frames(30);
		car.transform.position = runner.position;
		InProcess.Frames(2);
		Assert.Equal(PlayerHandler.LIVE, PlayerHandler.state);
		// The car is moved far above the street so it stops touching the runner between the two
		// contacts.
		car.transform.position = new Vector3(0, 100, 0);
		InProcess.Frames(45);
		// The skate is still on after 75 frames, yet the next contact kills, so the shield against
		// vehicles lapses before the skate does.
		Assert.True(PlayerHandler.enableInvincibility);
		car.transform.position = runner.position;
		InProcess.Frames(2);
		Assert.Equal(PlayerHandler.DEAD, PlayerHandler.state);
		Assert.Equal(PlayerHandler.VEHICLE, PlayerHandler.causeOfDeath);
	}
}
