using UnityEngine;

/// <summary>
/// Gravity box pulled every physics step along its own gravity id; 8 means no gravity.
/// </summary>
public class BoxBehaviour : MonoBehaviour
{
    public int gravityID = 1;
    public float thisGravitySpeed = 10.0f;

    private Rigidbody rb;

    void Start()
    {
        rb = GetComponent<Rigidbody>();
    }

    void FixedUpdate()
    {
        // The pull that PhysicsManager's ids give the player.
        Vector3 pull;
        switch (gravityID)
        {
            case 1: pull = Vector3.down; break;
            case 2: pull = Vector3.up; break;
            case 3: pull = Vector3.right; break;
            case 4: pull = Vector3.left; break;
            case 5: pull = Vector3.forward; break;
            case 6: pull = Vector3.back; break;
            default: pull = Vector3.zero; break;
        }

        rb.AddForce(pull * thisGravitySpeed);
    }

    public void ChangeGravity(int id)
    {
        gravityID = id;
    }

    public bool GetGrav()
    {
        return gravityID != 8;
    }
}
