/*
 * Holds one gravity direction taken from this object's own axes, switched by number keys or
 * ChangeGravity, and applies it to bodies through Attract and RotateBody. The stored vector points
 * away from the pull: Attract multiplies it by the negative thisGravitySpeed, while RotateBody
 * turns each body's up toward it. Mode 8 instead recomputes the vector per body as the direction
 * from this object, pulling bodies toward it.
 */
using UnityEngine;

public class PhysicsManager : MonoBehaviour 
{
	Vector3 myCurrentGravity;

	Transform myTransform;

	public bool changingGravity;

	/// <summary>
	/// Mode 1 to 6 for the axis directions or 8 for the point pull; gravityDirection exposes it
	/// without checking the value.
	/// </summary>
	private int _gravity = 1;

	public int gravityDirection
	{
		get
		{
			return _gravity;
		}
		set
		{
			_gravity = value;
		}
	}

	/// <summary>
	/// Negative so the force in Attract opposes myCurrentGravity, e.g. mode 1 stores up and yields
	/// up * -10 * mass, a downward push.
	/// </summary>
	public float thisGravitySpeed = -10.0f;


	// Use this for initialization
	void Start () {
		myTransform = transform;
		myCurrentGravity = myTransform.up;
	
	}
	
	// Update is called once per frame
	void Update () {
		//Earth Normal
		if (Input.GetKeyDown ("1")) 
		{
			// Axes are read when a mode is chosen, so later rotation of this object does not
			// change the stored vector.
			myCurrentGravity = myTransform.up;
			changingGravity = true;
			_gravity = 1;
		}
		//Turn Upside Down
		if (Input.GetKeyDown ("2")) 
		{
			myCurrentGravity = -myTransform.up;
			changingGravity = true;
			_gravity = 2;
		}
		//Gravity on walls
		if (Input.GetKeyDown ("3")) 
		{
			myCurrentGravity = -myTransform.right;
			changingGravity = true;
			_gravity = 3;
		}
		if (Input.GetKeyDown ("4")) 
		{
			myCurrentGravity = myTransform.right;
			changingGravity = true;
			_gravity = 4;
		}
		if (Input.GetKeyDown ("5")) 
		{
			myCurrentGravity = -myTransform.forward;
			changingGravity = true;
			_gravity = 5;
		}
		if (Input.GetKeyDown ("6")) 
		{
			myCurrentGravity = myTransform.forward;
			changingGravity = true;
			_gravity = 6;
		}
		// Unlike the number keys, r restores mode 1 without setting changingGravity, which nothing
		// in this class sets back to false.
		if (Input.GetKeyDown ("r"))
		{
			myCurrentGravity = myTransform.up;
			_gravity = 1;
		}
		if (Input.GetKeyDown ("8"))
		{
			// Only the mode changes here; the vector follows on the next Attract call.
			_gravity = 8;
		}
	}

	public void GravityStrengthUpdate(float grav)
	{
		// Stored negated so callers pass a positive strength, e.g. 9.8 becomes -9.8.
		thisGravitySpeed = -grav;
	}

	public void RotateBody(Transform body)
	{
		var rotationNormal = body.up;
		
		Quaternion qGravity = Quaternion.FromToRotation(rotationNormal, myCurrentGravity) * body.rotation;
		
		// Moves a fraction 10 * fixedDeltaTime of the way per call, 0.2 with a 0.02 step, so the
		// turn rate assumes one call per physics step.
		body.rotation = Quaternion.Slerp(body.rotation, qGravity, 10 * Time.fixedDeltaTime);
	}

	public void Attract(Transform body, float mass)
	{
		if (_gravity == 8)
		{
			// Overwrites the shared vector, so after several bodies it holds the last body's
			// direction, which CurrentGravity and RotateBody then use.
			myCurrentGravity = Vector3.Normalize(body.position - myTransform.position);
		}
		body.GetComponent<Rigidbody>().AddForce (myCurrentGravity * thisGravitySpeed * mass);
	}

	public Vector3 CurrentGravity()
	{
		return myCurrentGravity;
	}

	public Vector3 CurrentGravityNorm()
	{
		// Flips the three negative axis modes so axis modes return +up, +right or +forward; mode
		// 8's computed vector passes through unchanged.
		if (myCurrentGravity == -myTransform.up || myCurrentGravity == -myTransform.right || myCurrentGravity == -myTransform.forward) 
		{
			return -myCurrentGravity;
		} 
		else 
		{
			return myCurrentGravity;
		}
	}

	public void ChangeGravity(int gravityID)
	{
		changingGravity = true;
		// IDs outside 1 to 6 still set changingGravity but leave the vector and mode unchanged.
		switch (gravityID) 
		{
			case 1:
			{
				myCurrentGravity = myTransform.up;	
				_gravity = 1;
				break;
			}
			case 2:
			{
				myCurrentGravity = -myTransform.up;	
				_gravity = 2;
				break;
			}
			case 3:
			{
				myCurrentGravity = -myTransform.right;	
				_gravity = 3;
				break;
			}
			case 4:
			{
				myCurrentGravity = myTransform.right;	
				_gravity = 4;
				break;
			}
			case 5:
			{
				myCurrentGravity = -myTransform.forward;	
				_gravity = 5;
				break;
			}
			case 6:
			{
				myCurrentGravity = myTransform.forward;	
				_gravity = 6;
				break;
			}
		}
	}
}
