/*
 * Checks that the three oriented-angle functions of GameUtility agree on the signed result, +90 or
 * -90 degrees, for a quarter turn either way from the x axis.
 */
using UnityEngine;
using Xunit;

public class GameUtilityTests
{
	[Fact]
	public void TheThreeOrientedAnglesAgreeInSign()
	{
		Vector3 east = new Vector3(1, 0, 0);
		foreach (float turn in new[] { 90f, -90f })
		{
			Vector3 to = new Vector3(0, turn > 0 ? 1 : -1, 0);
			Assert.Equal(turn, GameUtility.ComputeOrientedAngleSlow1(east, to), 3);
			Assert.Equal(turn, GameUtility.ComputeOrientedAngleSlow2(east, to), 3);
			Assert.Equal(turn, GameUtility.ComputeOrientedAngleFast(east, to), 3);
		}
	}
}
