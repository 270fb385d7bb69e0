/*
 * Chooses a random target, limited by alvosDisponiveis, applies that target's impulse to the ball
 * and returns the target so callers know where it went.
 */
using System;
using UnityEngine;
public class BallShoot : MonoBehaviour
{
	public CurrentGameData currentGameData;

	public Target ShootToRandomTarget()
	{
		int randomShoot;
		// Int Range excludes its upper bound: 2 gives cases 2 or 3 only (TopLeft or TopRight), 3
		// gives 1 to 3, and 5 gives all five.
		if (currentGameData.alvosDisponiveis == 2)
		{
			randomShoot = UnityEngine.Random.Range(2, 4);
		}
		else
		{
			randomShoot = UnityEngine.Random.Range(1, currentGameData.alvosDisponiveis + 1);
		}
		switch (randomShoot)
		{
		case 1:
			rigidbody.AddForce(0f, 8.9f, -15f, ForceMode.Impulse);
			return Target.TopCenter;
		case 2:
			rigidbody.AddForce(-1.2f, 8.3f, -15f, ForceMode.Impulse);
			return Target.TopLeft;
		case 3:
			rigidbody.AddForce(1.2f, 8.3f, -15f, ForceMode.Impulse);
			return Target.TopRight;
		case 4:
			rigidbody.AddForce(-1.7f, 6f, -17.3f, ForceMode.Impulse);
			return Target.BottomLeft;
		case 5:
			rigidbody.AddForce(1.7f, 6f, -17.3f, ForceMode.Impulse);
			return Target.BottomRight;
		}
		rigidbody.AddForce(-1.2f, 8.3f, -15f, ForceMode.Impulse);
		return Target.TopLeft;
	}
}
