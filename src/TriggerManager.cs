/*
 * Holds one assignable reference, currentBlackHole, and has no behaviour of its own.
 */
using UnityEngine;

public class TriggerManager : MonoBehaviour
{
    public GameObject currentBlackHole;
}
