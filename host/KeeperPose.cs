/*
 * Stands in for the keeper's animation clips: the keeper's hands follow the Animator's
 * localDefesa value. 0 is the rest pose, far from every shot; 1-5 put the hands where the shot to
 * that target (TopCenter, TopLeft, TopRight, BottomLeft, BottomRight) crosses the keeper's line.
 */
using UnityEngine;

public class KeeperPose : MonoBehaviour {

	public Animator animator;
	public Transform keeper;

	public static readonly Vector3 ballSpot = new Vector3(0.0037f, 0.048f, 2.02f);
	public static readonly Vector3 keeperSpot = new Vector3(0f, 0f, -2.1928f);

	// BallShoot's impulses per target, indexed like localDefesa (mass 1, so they are velocities).
	static readonly Vector3[] impulses = {
		Vector3.zero,
		new Vector3(0f, 8.9f, -15f),
		new Vector3(-1.2f, 8.3f, -15f),
		new Vector3(1.2f, 8.3f, -15f),
		new Vector3(-1.7f, 6f, -17.3f),
		new Vector3(1.7f, 6f, -17.3f)
	};

	public static readonly Vector3[] offsets = ComputeOffsets();

	static Vector3[] ComputeOffsets() {
		Vector3[] result = new Vector3[impulses.Length];
		result[0] = new Vector3(0f, -5f, 0f);
		for(int i = 1; i < impulses.Length; i++) {
			Vector3 v = impulses[i];
			float t = (keeperSpot.z - ballSpot.z) / v.z;
			Vector3 crossing = new Vector3(ballSpot.x + v.x * t, ballSpot.y + v.y * t - 0.5f * 9.81f * t * t, keeperSpot.z);
			result[i] = crossing - keeperSpot;
		}
		return result;
	}

	void FixedUpdate() {
		transform.position = keeper.position + offsets[animator.GetInteger("localDefesa")];
	}
}
