/*
 * Runs the shot cycle while the game is Playing: a timer sends the ball back and restarts its
 * movement every 2.2 s, spins it and triggers the shooter animation at fixed points, and
 * BallReadyToShoot launches it through BallShoot. Outcome callbacks notify GamePlay, and
 * ignoreCollider lets only the first outcome of each shot count until the next launch.
 */
using System;
using UnityEngine;
public class BallShootOut : MonoBehaviour
{
	public CurrentGameData currentGameData;

	public GamePlay gamePlay;

	public BallShoot ballShoot;

	public RestartBall restartBall;
	
	public Target target;

	public float shooterTimer;

	public float restartTime;

	public float waitingTimeForShoot;

	public bool ignoreCollider;

	private bool ballMoving;

	private bool newShoot;
	
	private void Start()
	{
		Time.timeScale = currentGameData.timeScale;
		restartTime = 2.2f;
		waitingTimeForShoot = 2.2f;
		target = Target.TopCenter;
		ignoreCollider = false;
		ballMoving = false;
		newShoot = true;
	}
	
	private void Update()
	{
		if (currentGameData.gameState == GameState.Playing)
		{
			shooterTimer += Time.deltaTime;
			// ballMoving is only ever set true, so this runs once, on the first Playing frame.
			if (!ballMoving && shooterTimer >= 0f)
			{
				ballMoving = true;
				StartMovingBall();
				rigidbody.freezeRotation = true;
			}
			// Both limits are 2.2, so on the frame the timer passes them the ball is sent back
			// first, then the timer resets and movement restarts.
			if (shooterTimer > restartTime)
			{
				GetComponent<RestartBall>().BackToBeggining();
			}
			if (shooterTimer > waitingTimeForShoot)
			{
				shooterTimer = 0f;
				newShoot = true;
				StartMovingBall();
				rigidbody.freezeRotation = true;
			}
		}
	}
	
	private void FixedUpdate()
	{
		if (currentGameData.gameState == GameState.Playing)
		{
			if (shooterTimer > 1f)
			{
				rigidbody.AddTorque(-10f, 1f, 0f);
			}
			if (shooterTimer >= 0.73f && newShoot)
			{
				newShoot = false;
				PlayerShoot.AnimateShoot();
			}
		}
	}

	public void StartMovingBall()
	{
		if (currentGameData.gameState == GameState.Playing)
		{
			restartBall.StartMoving();
		}
	}

	public void BallReadyToShoot()
	{
		if (currentGameData.gameState == GameState.Playing)
		{
			ignoreCollider = false;
			target = ballShoot.ShootToRandomTarget();
			rigidbody.freezeRotation = false;
			AudioHandler.instance.au_kick.Play();
			gamePlay.BallShoot();
			if (currentGameData.lancarLixo)
			{
				// One-in-N chance with N = round(1 / frequenciaLancamentoLixo): 0.2 gives Range(1,
				// 6), so 1 in 5; 0.33333334 rounds to 3, so 1 in 3.
				int garbageRoll = UnityEngine.Random.Range(1, Mathf.RoundToInt(1f / currentGameData.frequenciaLancamentoLixo) + 1);
				if (garbageRoll == 1)
				{
					ThrowGarbage();
				}
			}
		}
	}

	public void BallDefended()
	{
		if (!ignoreCollider)
		{
			ignoreCollider = true;
			gamePlay.BallDefended();
			AudioHandler.instance.au_defense.Play();
		}
	}

	public void BallFailed()
	{
		if (!ignoreCollider)
		{
			ignoreCollider = true;
			gamePlay.BallFailed();
		}
	}

	public void TrashCollision()
	{
		if (!ignoreCollider)
		{
			ignoreCollider = true;
			gamePlay.BallFailed();
		}
	}

	private void ThrowGarbage()
	{
		// Needs an object tagged Lixo; with none, indexing the empty array throws.
		GameObject[] trashObjects = GameObject.FindGameObjectsWithTag("Lixo");
		GameObject trash = trashObjects[UnityEngine.Random.Range(0, trashObjects.Length)];
		TrashShoot trashShoot = trash.GetComponent<TrashShoot>();
		trashShoot.ballShootOut = this;
		trashShoot.ShootToRandomTargetIgnoringTarget(target);
	}
}
