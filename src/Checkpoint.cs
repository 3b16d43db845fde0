/*
 * Records the player's state when the player walks into a checkpoint, so that LevelManager can
 * restore it on respawn. Start caches the scene's level manager, player, camera and physics
 * manager, plus the child named SpawnPoint. When the player enters and this is not already the
 * current checkpoint, it becomes LevelManager.currentCheckpoint. It also snapshots position,
 * rotations, camera forward and gravity direction, and shows a message. Until that happens, the
 * getters return default values.
 */
using UnityEngine;

public class Checkpoint : MonoBehaviour
{
    private LevelManager levelManager;
    private PlayerController player;
    private AutoCam cam;
    private PhysicsManager physManager;
    private Vector3 playerPos;
    private Quaternion playerRot;
    private Quaternion camRot;
    private Vector3 camForward;

    public int gravity;

    private bool activated;

    private Transform spawnPoint;
    // Start is called before the first frame update
    void Start()
    {
        levelManager = FindObjectOfType<LevelManager>();
        player = FindObjectOfType<PlayerController>();
        cam = FindObjectOfType<AutoCam>();
        physManager = FindObjectOfType<PhysicsManager>();

        spawnPoint = gameObject.transform.Find("SpawnPoint");
    }

    public Transform GetSpawnPoint()
    {
        return spawnPoint;
    }

    void OnTriggerEnter(Collider other)
    {
        // The comparison with currentCheckpoint stops repeated entries from overwriting the
        // snapshot or showing the message again. Returning after another checkpoint was reached
        // saves again.
        if(other.tag == "Player" && levelManager.currentCheckpoint != gameObject)
        {
            levelManager.currentCheckpoint = gameObject;
            SaveStats();
            DisplayText();
        }
    }

    void SaveStats()
    {
        playerPos = player.transform.position;
        playerRot = player.transform.rotation;
        camRot = cam.transform.rotation;
        camForward = cam.transform.forward;
        gravity = physManager.gravityDirection;
    }

    void DisplayText()
    {
        GameObject.Find("DisplayText").GetComponent<DisplayTextBehaviour>().AddText("Checkpoint Reached!");
    }

    public int GetGravity()
    {
        return gravity;
    }

    public Vector3 GetPlayerPos()
    {
        return playerPos;
    }

    public Quaternion GetPlayerRot()
    {
        return playerRot;
    }

    public Quaternion GetCamRot()
    {
        return camRot;
    }

    public Vector3 GetCamForward()
    {
        return camForward;
    }


}
