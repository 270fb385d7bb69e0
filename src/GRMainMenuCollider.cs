/*
 * Resets animator integer localDefesa to 0 on any trigger entry.
 */
using UnityEngine;

public class GRMainMenuCollider : MonoBehaviour {
	
	public MenuScreens ecraMenu;
    public Animator animator;

	void OnTriggerEnter(Collider collision) {
        animator.SetInteger("localDefesa", 0);
	}

}
