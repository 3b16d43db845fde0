/*
 * Activates the target GameObject when an object tagged Player enters this trigger collider.
 */
using UnityEngine;

public class TriggerPlayerGameObjectEnable : MonoBehaviour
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
            EnableGameObject();
        }
    }

    void EnableGameObject()
    {
        target.SetActive(true);
    }
}
