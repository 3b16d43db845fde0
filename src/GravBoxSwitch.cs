using UnityEngine;

/// <summary>
/// Becomes active for good once a gravity box touches it.
/// </summary>
public class GravBoxSwitch : MonoBehaviour
{
    public bool active;

    void OnCollisionEnter(Collision other)
    {
        if (other.collider.CompareTag("GravBox"))
        {
            active = true;
        }
    }
}
