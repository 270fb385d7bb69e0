/*
 * Puts the ball back on its spot between shots. StartMoving kicks once per cycle: StartMenu and
 * BallShootOut.Update both ask for the first shot, and only the first ask kicks until
 * BackToBeggining re-arms it.
 */
using UnityEngine;

public class RestartBall : MonoBehaviour {
	private Vector3 posicaoInicial;
	private bool prontaParaRematar;

	void Start() {
		posicaoInicial = transform.position;
		prontaParaRematar = true;
	}

	public void BackToBeggining() {
		transform.position = posicaoInicial;
		rigidbody.velocity = Vector3.zero;
		rigidbody.angularVelocity = Vector3.zero;
		prontaParaRematar = true;
	}

	public void StartMoving() {
		if(prontaParaRematar) {
			prontaParaRematar = false;
			GetComponent<BallShootOut>().BallReadyToShoot();
		}
	}
}
