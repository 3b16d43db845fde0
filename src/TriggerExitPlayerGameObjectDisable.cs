/*
 * Deactivates the target GameObject when an object tagged Player leaves this trigger collider.
 */
using UnityEngine;

public class TriggerExitPlayerGameObjectDisable : MonoBehaviour
{
    private PlayerController player;
    public GameObject target;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }
    /// <summary>
    /// Only exits are handled, so the target stays inactive even if the player enters again.
    /// </summary>
    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            DisableGameObject();
        }
    }

    void DisableGameObject()
    {
        target.SetActive(false);
    }
}
