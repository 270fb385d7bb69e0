/*
 * Throws a stray object at a goal target other than a given one, and knocks it away when the
 * keeper's hands touch it. The chosen target is stored so OnTriggerEnter can deflect to the
 * matching side and notify ballShootOut. Meanwhile, FixedUpdate keeps the object spinning.
 */
using UnityEngine;

public class TrashShoot : MonoBehaviour {
	
	public CurrentGameData currentGameData;
	public BallShootOut ballShootOut; 
	
	private Transform myTransform;
	private Rigidbody myRigidBody;
	
	private Target trashTarget;
	
	// Use this for initialization
	void Start ()
    {
		myTransform = transform;
		myRigidBody = rigidbody;
	}
    	
	public Target ShootToRandomTargetIgnoringTarget(Target targetIgnore)
    {
		int randomShoot;
		
		// Integer Random.Range excludes its upper bound. With two targets the roll is 2 or 3,
		// giving TopLeft or TopRight. Otherwise it runs from 1 to alvosDisponiveis, and values
		// above 5 keep the TopLeft default.
		if(currentGameData.alvosDisponiveis == 2)
		{
			randomShoot = Random.Range(2, 4);
		}
		else
		{
			randomShoot = Random.Range(1, currentGameData.alvosDisponiveis+1);
		}
		
		trashTarget = Target.TopLeft;
			
		switch(randomShoot)
        {
			case 1:
				trashTarget = Target.TopCenter;
				break;
			case 2:
				trashTarget = Target.TopLeft;
				break;
			case 3:
				trashTarget = Target.TopRight;
				break;
			case 4:
				trashTarget = Target.BottomLeft;
				break;
			case 5:
				trashTarget = Target.BottomRight;
				break;
		}
		
		Restart();
		
		if(trashTarget != targetIgnore)
        {
			switch(trashTarget)
            {
				case Target.TopCenter: 
					myRigidBody.AddForce(0f, 8.9f, -15f, ForceMode.Impulse);
					break;
				case Target.TopLeft:
					myRigidBody.AddForce(-1.2f, 8.3f, -15f, ForceMode.Impulse);
					break;
				case Target.TopRight:
					myRigidBody.AddForce(1.2f, 8.3f, -15f, ForceMode.Impulse);
					break;
				case Target.BottomLeft:
					myRigidBody.AddForce(-1.7f, 6f, -17.3f, ForceMode.Impulse);
					break;
				case Target.BottomRight:
					myRigidBody.AddForce(1.7f, 6f, -17.3f, ForceMode.Impulse);
					break;
			}
			
			return trashTarget;
		}
		
		// The target matched the one to avoid, so the roll is repeated; the reset has already been
		// applied.
		return ShootToRandomTargetIgnoringTarget(targetIgnore);
	}
	
	private void Restart()
    {
		// Rotate adds 270 degrees about x to the current rotation rather than setting it. Clearing
		// the velocities makes each impulse start from rest.
		myTransform.position = new Vector3(0.003703322f, 0.0484664f, 2.02f);
		myTransform.Rotate(270,0,0);
		
		myRigidBody.velocity = Vector3.zero;
		myRigidBody.angularVelocity = Vector3.zero;
		
		myRigidBody.freezeRotation = false;
	}
	
	void FixedUpdate()
    {
		// A constant torque every physics step keeps the object tumbling.
		myRigidBody.AddTorque(-10, 1, 1);
	}
	
	void OnTriggerEnter(Collider collider)
    {
		if(collider.gameObject.tag == "PlayerHands")
        {
			// Deflections reverse the z direction of the throw and push sideways toward the
			// target's own side.
			if(trashTarget == Target.TopCenter)
            {
				myRigidBody.AddForce(0, 9.3f, 8f, ForceMode.Impulse);
            } 
			else if(trashTarget == Target.TopLeft)
            {
				myRigidBody.AddForce(-8.6f, 3.3f, 8f, ForceMode.Impulse);
            }
			else if(trashTarget == Target.TopRight)
            {
				myRigidBody.AddForce(8.6f, 3.3f, 8f, ForceMode.Impulse);
            }
			else if(trashTarget == Target.BottomLeft)
            {
				myRigidBody.AddForce(-12.6f, 3.3f, 8f, ForceMode.Impulse);
            }
			else if(trashTarget == Target.BottomRight)
            {
				myRigidBody.AddForce(12.6f, 3.3f, 8f, ForceMode.Impulse);
            }
			ballShootOut.TrashCollision();
		}
	}
}
