/*
 * Trigger that deals 100 damage to the scene's PlayerController whenever an object tagged Player
 * enters it.
 */
using UnityEngine;

public class KillPlayer : MonoBehaviour
{
    private PlayerController player;
    private LevelManager levelManager;

    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        levelManager = FindObjectOfType<LevelManager>();
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            Debug.Log("DIE");
            player.TakeDamage(100.0f);
        }
    }
}
