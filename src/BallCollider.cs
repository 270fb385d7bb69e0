/*
 * Turns ball trigger hits into outcomes: touching an object tagged PlayerHands pushes the ball
 * away by an impulse chosen from BallShootOut's current target, reports a defence and starts a
 * brief defend animation; touching the DetectBallInNet trigger reports a failure and moves the
 * ball to a fixed spot.
 */
using UnityEngine;
public class BallCollider : MonoBehaviour
{
	public BallShootOut ballShootOut;

	public Animator animator;

	private Rigidbody myRigidBody;

	private float timeCounter;

	private bool defendAnimateFlag;

	private void Start()
	{
		myRigidBody = rigidbody;
	}
	
	private void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("PlayerHands"))
		{
			if (ballShootOut.target == Target.TopCenter)
			{
				myRigidBody.AddForce(0f, 9.3f, 8f, ForceMode.Impulse);
			}
			else if (ballShootOut.target == Target.TopLeft)
			{
				myRigidBody.AddForce(-8.6f, 3.3f, 8f, ForceMode.Impulse);
			}
			else if (ballShootOut.target == Target.TopRight)
			{
				myRigidBody.AddForce(8.6f, 3.3f, 8f, ForceMode.Impulse);
			}
			else if (ballShootOut.target == Target.BottomLeft)
			{
				myRigidBody.AddForce(-12.6f, 3.3f, 8f, ForceMode.Impulse);
			}
			else if (ballShootOut.target == Target.BottomRight)
			{
				myRigidBody.AddForce(12.6f, 3.3f, 8f, ForceMode.Impulse);
			}
			ballShootOut.BallDefended();
			AnimateDefend();
		}
		else if (collider.CompareTag("DetectBallInNet"))
		{
			ballShootOut.BallFailed();
			transform.position = new Vector3(-10f, 0f, 2f);
		}
	}
	
	private void FixedUpdate()
	{
		if (defendAnimateFlag)
		{
			timeCounter += Time.deltaTime;
			// In FixedUpdate Time.deltaTime returns the fixed step, so the animator bool is
			// cleared on the first step after 0.1 s of scaled time.
			if (timeCounter > 0.1f)
			{
				defendAnimateFlag = false;
				animator.SetBool("fazerDefesa", false);
			}
		}
	}

	public void AnimateDefend()
	{
		timeCounter = 0f;
		defendAnimateFlag = true;
		animator.SetBool("fazerDefesa", true);
	}
}
