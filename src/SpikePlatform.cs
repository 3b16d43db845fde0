/*
 * A platform that flips 180 degrees about world X or Z after the player steps off it.
 * OnCollisionExit, if the player is alive and no flip is running, calls IncrementRot to compute
 * the target angles and start turning. FixedUpdate then turns the platform 2 degrees per physics
 * step, red while moving, and snaps it to the target and turns it green once its up lines up.
 * ResetRotation returns it to the pose stored at Start, and SetNewRotation adds a half turn to
 * that stored pose.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class SpikePlatform : MonoBehaviour
{
    private Renderer _rend;
    private GameObject _playerInfo;
    private Vector3 _startDir;
    private Vector3 endDir;
    private bool _rotating;
    private int rotAxisIdx;
    private int stopAxis;
    /// <summary>
    /// Indexed by rotAxisIdx: 0 is world X and 2 is world Z; the middle entry is a zero vector.
    /// </summary>
    private Vector3[] rotAxisVec = {Vector3.right,Vector3.zero,Vector3.forward};

    public bool rotateX;
    public bool rotateZ; //fixed amount.

    private Quaternion _initialRot;

    private float touchTimer;

    // Start is called before the first frame update
    void Start()
    {
        _rend = GetComponent<Renderer>();
        _rend.material.color = Color.green;
        _playerInfo = GameObject.FindGameObjectWithTag("Player");
        _startDir = transform.eulerAngles;
        _rotating = false;

        if (rotateX)
        {
            rotAxisIdx = 0;
        }
        if (rotateZ)
        {
            rotAxisIdx = 2;
        }

        _initialRot = transform.rotation;

        touchTimer = 0;
    }

    // Update is called once per frame
    void FixedUpdate()
    {
        if (_rotating)
        {
            // Rotation continues 2 degrees per physics step until the platform's up lines up with
            // the up of the target pose endDir.
            float angle = Vector3.Dot(transform.up, Quaternion.Euler(endDir) * Vector3.up);

            // 0.999 is about a 2.6 degree tolerance, so a half turn at 2 degrees per step takes
            // roughly 90 physics steps before the snap.
            if (angle < 0.999f)
            {
                transform.Rotate(rotAxisVec[rotAxisIdx], 2.0f, Space.World);
            } else {
                transform.eulerAngles = endDir;
                _rotating = false;
                _rend.material.color = Color.green;
            }
        }
    }

    void OnCollisionEnter(Collision other)
    {
    }

    void OnCollisionExit(Collision other)
    {
        // Needs the object tagged Player found in Start to carry a PlayerController; the rotating
        // check ignores exits during a flip.
        if (other.collider.CompareTag("Player") && !_playerInfo.GetComponent<PlayerController>().thisIsDead && !_rotating)
        {
            IncrementRot();

            touchTimer += Time.deltaTime;
        }
    }

    private void IncrementRot()
    {
        _startDir = transform.eulerAngles;
        if (rotateX)
        {
            // Example: an x of 270 becomes 450, then wraps to 90.
            _startDir.x += 180.0f;
            if (_startDir.x > 360.0f)
            {
                _startDir.x -= 360.0f;
            }
        }
        else if (rotateZ)
        {
            _startDir.z += 180.0f;
            if (_startDir.z > 360)
            {
                _startDir.z -= 360.0f;
            }
        }

        // endDir keeps the target angles for the stop test and the final snap.
        endDir = _startDir;
        _rotating = true;
        _rend.material.color = Color.red;
    }

    public void ResetRotation()
    {
        transform.rotation = _initialRot;
        _rotating = false;
        _rend.material.color = Color.green;
    }

    public void SetNewRotation()
    {
        // Adds 180 degrees on the chosen axis to the saved pose, so a later ResetRotation returns
        // to the flipped orientation.
        _initialRot.eulerAngles += rotAxisVec[rotAxisIdx]*180.0f;
    }

}
