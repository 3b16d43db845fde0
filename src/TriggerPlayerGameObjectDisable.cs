/*
 * Deactivates the target GameObject as soon as an object tagged Player enters this trigger
 * collider.
 */
using UnityEngine;

public class TriggerPlayerGameObjectDisable : MonoBehaviour
{
    private PlayerController player;
    public GameObject target;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
    }
    private void OnTriggerEnter(Collider other)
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
