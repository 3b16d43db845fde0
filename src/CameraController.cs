/*
 * Places a child camera in its parent's local space on an orbit around the player. Pitch, yaw and
 * distance come from right-drag and scroll-wheel input while the player is alive; while the player
 * is dead the camera spins at a fixed height. Each LateUpdate first repeats
 * CalculateDesiredPosition and CheckIfOccluded, pulling the distance in while linecasts from the
 * player to the near-plane corners hit anything not tagged Player. ResetDesiredDistance then tries
 * to move back out toward the distance the user chose, and UpdatePosition places and aims the
 * camera. The fields thisDistance, myDesiredDistance and myPreOccludedDistance are shared by all
 * these steps, and PhysicsManager's gravity vector serves as the camera's up direction.
 */
using UnityEngine;

public class CameraController : MonoBehaviour {

	public Transform thisPlayer;
	public PhysicsManager thisPhysicsManager;
	/// <summary>
	/// Static, so every CameraController instance shares the controller found by whichever Start
	/// ran last.
	/// </summary>
	public static PlayerController thisPlayerController;

	public float thisDistance = 5.0f;
	public float thisDistanceMin = 3.0f;
	public float thisDistanceMax = 10.0f;
	public float thisDistanceSmooth = 0.05f;
	public float thisX_MouseSensitivity = 5.0f;
	public float thisY_MouseSensitivity = 5.0f;
	public float thisMouseWheelSensitivity = 5.0f;
	public float thisX_Smooth = 0.05f;
	public float thisY_Smooth = 0.1f;
	public float thisY_MinLimit = -40.0f;
	public float thisY_MaxLimit = 80.0f;
	public float thisOcclusionDistanceStep = 0.5f;
	public int MaxOcclusionChecks = 10;

	public float thisDeathCameraHeight = 60.0f;
	public float thisDeathCameraSpinRate = 10.0f;
	public float thisDeathCameraDistance = 7.0f;

	public float myMouseX;
	public float myMouseY;
	
	public Vector3 myPosition = Vector3.zero;
	public Vector3 myDesiredPosition = Vector3.zero;
	public float myVelX;
	public float myVelY;
	public float myVelZ;
	/// <summary>
	/// Velocity state that Mathf.SmoothDamp carries between calls while smoothing thisDistance.
	/// </summary>
	public float myVelDistance;
	/// <summary>
	/// myStartDistance is the clamped distance that Reset returns to; myDesiredDistance is the
	/// target thisDistance is smoothed toward and is overwritten by occlusion checks;
	/// myPreOccludedDistance keeps the user's chosen distance so it can be restored once the view
	/// is clear.
	/// </summary>
	public float myStartDistance;
	public float myDesiredDistance;
	public float myPreOccludedDistance;

	// Use this for initialization
	void Start () 
	{
		// Read once here; LateUpdate checks its thisIsDead flag every frame.
		thisPlayerController = thisPlayer.GetComponent("PlayerController") as PlayerController;

		// Clamping before recording the start distance keeps Reset inside the limits, e.g. 12 with
		// limits 3 and 10 becomes 10.
		thisDistance = Mathf.Clamp(thisDistance, thisDistanceMin, thisDistanceMax);
		myStartDistance = thisDistance;
		
		Reset ();
	}

	void LateUpdate()
	{
		if (thisPlayer == null)
		{
			// No target specified.  Abort
			return;
		}

		if(!thisPlayerController.thisIsDead == true)
		{
			//Reset camera X value
			if (Input.GetAxisRaw ("Horizontal") != 0 || Input.GetAxisRaw ("Vertical") != 0) 
			{
				// Any movement input puts the camera straight back along the parent's local -Z, so
				// right-drag orbiting only holds while the player stands still.
				myMouseX = 0.0f;
			}
			HandlePlayerInput();
		}
		else
		{
			//Handles how the camera moves when the player dies
			myMouseX += Time.deltaTime * thisDeathCameraSpinRate;
			// While dead the yaw keeps growing without wrapping, and the pitch is held at the
			// death height instead of the clamped input range.
			myMouseY = thisDeathCameraHeight;
		}

		// At most MaxOcclusionChecks passes: with the default 10 and a 0.5 step, passes 1 to 9
		// each pull in by 0.5 and pass 10 jumps to the hit distance and ends the loop.
		var count = 0;
		do
		{
			CalculateDesiredPosition();
			count++;
		} while(CheckIfOccluded (count));
		
		// Reset the desired distance
		ResetDesiredDistance();

		// Update position
		UpdatePosition();
	}

	void HandlePlayerInput()
	{
		// Press right click and drag to move camera around
		if (Input.GetMouseButton (1)) 
		{
			//mouse movement
			myMouseX += Input.GetAxis ("Mouse X") * thisX_MouseSensitivity;
			// The pitch is clamped to thisY_MinLimit..thisY_MaxLimit, -40..80 degrees by default.
			myMouseY -= Input.GetAxis ("Mouse Y") * thisY_MouseSensitivity;
			
			myMouseY = Mathf.Clamp (myMouseY, thisY_MinLimit, thisY_MaxLimit);
			
			// C# % keeps the sign, so the yaw stays within -360..360 rather than 0..360.
			myMouseX = myMouseX % 360.0f;
		}

		//mouse wheel
		var scrollDeadZone = 0.01f;
		if (Input.GetAxis ("Mouse ScrollWheel") < -scrollDeadZone || Input.GetAxis ("Mouse ScrollWheel") > scrollDeadZone) 
		{
			// The new target is measured from the current distance, e.g. distance 5, wheel 0.1 and
			// sensitivity 5 give 4.5. Writing it to myPreOccludedDistance too lets the choice
			// outlast later occlusion pull-ins.
			myDesiredDistance = Mathf.Clamp (thisDistance - Input.GetAxis ("Mouse ScrollWheel") * thisMouseWheelSensitivity, thisDistanceMin, thisDistanceMax);
			myPreOccludedDistance = myDesiredDistance;
		}
	}

	void UpdatePosition()
	{
		// Same rotation as CalculatePosition, pitch about X and yaw about Y applied to an offset
		// along -Z; e.g. pitch 0, yaw 90, distance 5 gives local (-5, 0, 0).
		var myQuaternion = Quaternion.Euler(myMouseY, myMouseX, 0.0f);

		myPosition = myQuaternion * new Vector3(0, 0, -thisDistance);

		// A local position, so the orbit is centred on the parent's origin; CheckIfOccluded
		// likewise needs a parent to turn it into world space.
		transform.localPosition = myPosition;

		// The gravity vector is the up hint, keeping the view upright relative to the current
		// gravity mode.
		transform.LookAt(thisPlayer, thisPhysicsManager.CurrentGravity ());
	}

	void CalculateDesiredPosition()
	{
		// Eases the distance toward the target over roughly thisDistanceSmooth seconds, updating
		// myVelDistance.
		thisDistance = Mathf.SmoothDamp(thisDistance, myDesiredDistance, ref myVelDistance, thisDistanceSmooth);

		// Calculate desired position
		myDesiredPosition = CalculatePosition(myMouseY, myMouseX, thisDistance);
	}

	Vector3 CalculatePosition(float rotationX, float rotationY, float distance)
	{
		var myOffset = new Vector3(0.0f, 0.0f, -distance);
		
		var myQuaternion = Quaternion.Euler(rotationX, rotationY, 0.0f);

		return myQuaternion * myOffset;
	}

	bool CheckIfOccluded(int count)
	{
		var isOccluded = false;

		// The desired position is local, so it goes through the parent into world space before the
		// linecasts.
		var nearestDistance = CheckCameraPoints(thisPlayer.position, transform.parent.TransformPoint(myDesiredPosition));

		// A result of -1 means nothing blocked; any other value is the hit distance from the
		// player.
		if (nearestDistance != -1)
		{
			if(count < MaxOcclusionChecks)
			{
				isOccluded = true;
				thisDistance -= thisOcclusionDistanceStep;

				//Ensures there is no clipping when zooming in
				if(thisDistance < 0.5f)
				{
					// The 0.5 floor keeps the camera off the player's position, e.g. 0.7 minus a
					// 0.5 step gives 0.2, which is raised to 0.5.
					thisDistance = 0.5f;
				}
			}
			else
			{
				// On the final pass, jump straight to the hit distance less one step instead of
				// stepping, no nearer than the 0.5 above.
				thisDistance = Mathf.Max(nearestDistance - thisOcclusionDistanceStep, 0.5f);
			}
		}
		// Runs on every pass, occluded or not, so after the loop myDesiredDistance equals the
		// current distance and only myPreOccludedDistance still holds the user's choice.
		myDesiredDistance = thisDistance;

		return isOccluded;
	}

	float CheckCameraPoints(Vector3 from, Vector3 to)
	{
		// -1 is the no-hit sentinel; each later hit replaces it only if it is nearer or nothing
		// was recorded yet.
		var nearestDistance = -1.0f;

		RaycastHit hitInfo;

		Helper.ClipPlanePoints ClipPlanePoints = Helper.ClipPlaneAtNear(to);

		// Scene-view aid drawing the five test lines and the near-plane rectangle.
		Debug.DrawLine (from, to + transform.forward * -Camera.main.nearClipPlane, Color.red);
		Debug.DrawLine (from, ClipPlanePoints.UpperLeft);
		Debug.DrawLine (from, ClipPlanePoints.UpperRight);
		Debug.DrawLine (from, ClipPlanePoints.LowerLeft);
		Debug.DrawLine (from, ClipPlanePoints.LowerRight);
		Debug.DrawLine(ClipPlanePoints.UpperLeft, ClipPlanePoints.UpperRight);
		Debug.DrawLine(ClipPlanePoints.UpperRight, ClipPlanePoints.LowerRight);
		Debug.DrawLine(ClipPlanePoints.LowerRight, ClipPlanePoints.LowerLeft);
		Debug.DrawLine(ClipPlanePoints.LowerLeft, ClipPlanePoints.UpperLeft);

		// Five linecasts from the player: the four near-plane corners from Helper.ClipPlaneAtNear,
		// then a point one near-clip distance behind the target along the camera's current
		// forward. Colliders tagged Player are skipped so the player's own body is not a blocker.
		if (Physics.Linecast (from, ClipPlanePoints.UpperLeft, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			nearestDistance = hitInfo.distance;
		}
		if (Physics.Linecast (from, ClipPlanePoints.LowerLeft, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		if (Physics.Linecast (from, ClipPlanePoints.UpperRight, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		if (Physics.Linecast (from, ClipPlanePoints.LowerRight, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		if (Physics.Linecast (from, to + transform.forward * -Camera.main.nearClipPlane, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		return nearestDistance;
	}

	float CheckCameraPointsReset(Vector3 from, Vector3 to, Vector3 cur)
	{
		var nearestDistance = -1.0f;
		
		RaycastHit hitInfo;

		// The ratio compares the pre-occluded position with the current one, e.g. 8 units away
		// versus 4 gives 2. It is passed with the pre-occluded point to Helper.ClipPlaneProject.
		var MaxClipPlaneDist = Vector3.Distance(from, to);
		var CurClipPlaneDist = Vector3.Distance(from, cur);
		var ClipPlaneDistRatio = MaxClipPlaneDist / CurClipPlaneDist;

		//PROJECT CLIP PLANE TO ORIGIONAL POSITION
		Helper.ClipPlanePoints ClipPlanePoints = Helper.ClipPlaneProject(to, ClipPlaneDistRatio);
		
		Debug.DrawLine (from, to + transform.forward * -Camera.main.nearClipPlane, Color.red);
		Debug.DrawLine (from, ClipPlanePoints.UpperLeft);
		Debug.DrawLine (from, ClipPlanePoints.UpperRight);
		Debug.DrawLine (from, ClipPlanePoints.LowerLeft);
		Debug.DrawLine (from, ClipPlanePoints.LowerRight);
		Debug.DrawLine(ClipPlanePoints.UpperLeft, ClipPlanePoints.UpperRight);
		Debug.DrawLine(ClipPlanePoints.UpperRight, ClipPlanePoints.LowerRight);
		Debug.DrawLine(ClipPlanePoints.LowerRight, ClipPlanePoints.LowerLeft);
		Debug.DrawLine(ClipPlanePoints.LowerLeft, ClipPlanePoints.UpperLeft);

		// Same five-line test and nearest-hit rule as CheckCameraPoints, run against the projected
		// corners.
		if (Physics.Linecast (from, ClipPlanePoints.UpperLeft, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			nearestDistance = hitInfo.distance;
		}
		if (Physics.Linecast (from, ClipPlanePoints.LowerLeft, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		if (Physics.Linecast (from, ClipPlanePoints.UpperRight, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		if (Physics.Linecast (from, ClipPlanePoints.LowerRight, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		if (Physics.Linecast (from, to + transform.forward * -Camera.main.nearClipPlane, out hitInfo) && hitInfo.collider.tag != "Player") 
		{
			if (hitInfo.distance < nearestDistance || nearestDistance == -1)
			{
				nearestDistance = hitInfo.distance;	
			}
		}
		return nearestDistance;
	}

	void ResetDesiredDistance()
	{
		// Only runs when occlusion has pulled the target below the user's chosen distance.
		if (myDesiredDistance < myPreOccludedDistance)
		{
			//Get original local position
			var curLocalPos = transform.localPosition;
			//Get orgiional world positoin
			var oldPos = transform.position;
			//Calculate orgional rotation
			var myQuaternion = Quaternion.Euler(myMouseY, myMouseX, 0.0f);

			//Calculate occlusion position end
			var ocdPos = myQuaternion * new Vector3(0, 0, -myPreOccludedDistance);
			//Move camera to target position
			transform.localPosition = ocdPos;

			var nearestDistance = CheckCameraPointsReset(thisPlayer.position, transform.position, oldPos);

			if(nearestDistance == -1)
			{
				//No occlusions
				myDesiredDistance = myPreOccludedDistance;
			}
			else
			{
				// Steps out by one step only while the blocker lies more than two steps beyond the
				// current distance, e.g. step 0.5 and distance 3: a hit at 4.2 gives 3.2 > 3 and
				// grows to 3.5, while a hit at 3.8 does not.
				if (nearestDistance - thisOcclusionDistanceStep*2 > thisDistance)
				{
					thisDistance += thisOcclusionDistanceStep;
				}
				else
				{
					//kepp the origional position
					transform.localPosition = curLocalPos;
				}
			}
		}
	}

	/// <summary>
	/// Public, so other code can return the camera to yaw and pitch 0 and the starting distance,
	/// clearing any zoom or occlusion state.
	/// </summary>
	public void Reset()
	{
		myMouseX = 0.0f;
		myMouseY = 0.0f;
		thisDistance = myStartDistance;
		myDesiredDistance = thisDistance;
		myPreOccludedDistance = thisDistance;
	}
}
