/*
 * A spike with its own fixed gravity that lunges when the player is in front of it. Start maps
 * gravityID 1 to 6 to a world axis; 0 or an unknown ID means no pull, and an unknown ID also
 * colours it blue instead of red. Each physics step pushes it along that axis and casts a ray
 * along its forward. When the ray hits the player, it adds a one-off force scaled by distance.
 * _doOnce blocks further lunges until the spike collides with anything, and hitting the player
 * deals 100 damage.
 */
using UnityEngine;

public class SpikeBehaviour : MonoBehaviour
{
    private Renderer rend;   
    private Vector3 _myCurrentGravity;
    private Rigidbody rb;

    public int gravityID;

    PlayerController _playerCont;

    private const float _fovAngle = 0.99f;
    private const float attackSpeed = 200f;
    private Vector3 initialPos;
    private const float minDist = 1f;
    private const float damage = 100f;

    private bool _doOnce;

    public float thisGravitySpeed = 100.0f;

   private void SetUpProperRotation()
   {
       Quaternion correction = Quaternion.FromToRotation(Vector3.up,_myCurrentGravity);

       transform.rotation = Quaternion.Slerp(transform.rotation,correction,1.0f);
   }

   private void Attract()
   {
           // A continuous force each physics step, acting like gravity scaled by thisGravitySpeed;
           // with a zero vector, nothing moves.
           rb.AddForce(_myCurrentGravity * thisGravitySpeed);
    }

    // Start is called before the first frame update
    void Start()
    {
        initialPos = transform.position;
        rend = GetComponent<Renderer>();
        rb = GetComponent<Rigidbody>();
        rend.material.color = Color.red;

        switch(gravityID)
        {
            case 0: _myCurrentGravity = Vector3.zero; break;
            case 1: _myCurrentGravity = Vector3.down; break;
            case 2: _myCurrentGravity = Vector3.up; break;
            case 3: _myCurrentGravity = Vector3.right; break;
            case 4: _myCurrentGravity = Vector3.left; break;
            case 5: _myCurrentGravity = Vector3.forward; break;
            case 6: _myCurrentGravity = Vector3.back; break;
            default: _myCurrentGravity = Vector3.zero; rend.material.color = Color.blue; break;
        }
       
       GameObject pObj = GameObject.FindGameObjectWithTag("Player");

       if (pObj)
       {
           _playerCont = pObj.GetComponent<PlayerController>();
       } 

       _doOnce = true;
    }

    private bool PlayerWithinRange()
    {
       Vector3 position = transform.position;

        Debug.DrawRay(position,_myCurrentGravity*(3.0f),Color.red); //really weird way to work, but it is what it is.

        // The ray follows transform.forward, not the gravity axis drawn above, and has no length
        // limit.
        if(Physics.Raycast(transform.position,transform.forward,out RaycastHit hit))
        {
            if (hit.collider.CompareTag("Player"))
            {
                return true;
            }
        }

        return false;
    }

    void FixedUpdate()
    {
        Attract();

        if (PlayerWithinRange() && _doOnce)
        {
            float distFromPlayer = 2 * Vector3.Distance(transform.position, _playerCont.transform.position);

            // Example: a player 3 units away gives 6; with a 0.02 s fixed step the force is 6 /
            // 0.003 = 2000.
            float _thisJumpForce = distFromPlayer / (Time.fixedDeltaTime * 0.15f);

            rb.AddForce(_myCurrentGravity*_thisJumpForce);
            _doOnce = false;
        } 
    }

    void OnCollisionEnter(Collision other)
    {
        // Any collision, not only one with the player, re-arms the lunge.
        _doOnce = true;
        if (other.collider.CompareTag("Player"))
        {
            _playerCont.TakeDamage(damage);
        }
    }
}
