/*
 * Keeps this object's Animation in a static field so AnimateShoot can play "rematar" from
 * anywhere.
 */
using UnityEngine;

public class PlayerShoot : MonoBehaviour {

	public static Animation myAnimation;
	
	void Start () {
		myAnimation = animation;
	}
	
	public static void AnimateShoot()
	{
		myAnimation.CrossFade("rematar", 0.0f);
	}
}
