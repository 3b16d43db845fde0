using UnityEngine;

/// <summary>
/// On a gravity change, starts the box's child particle system whose id is the new gravity.
/// </summary>
public class GravBoxDirection : MonoBehaviour
{
    public bool changeGrav;
    public int gravityID;

    void Update()
    {
        if (changeGrav)
        {
            foreach (psGravID ps in GetComponentsInChildren<psGravID>())
            {
                if (ps.myID == gravityID)
                {
                    ps.playParticles = true;
                }
            }
            changeGrav = false;
        }
    }
}
