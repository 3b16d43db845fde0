using UnityEngine;

/// <summary>
/// Pickup that adds its share of the level amount when the player enters it, then is removed.
/// </summary>
public class CanisterBehaviour : MonoBehaviour
{
    public float amount;

    private CollectionManager collectionManager;

    void Start()
    {
        collectionManager = FindObjectOfType<CollectionManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            collectionManager.AssignAmount(amount);
            collectionManager.RemoveCanister(gameObject);
        }
    }
}
