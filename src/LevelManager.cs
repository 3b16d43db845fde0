/*
 * Moves the player back to checkpoints. RespawnPlayer places the player at the current
 * checkpoint's SpawnPoint, not its saved position, and restores the recorded player and camera
 * rotations and gravity. For that, currentCheckpoint must be set and must carry a Checkpoint.
 * MoveToNextCheckpoint steps through cpList in order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelManager : MonoBehaviour
{
    public GameObject currentCheckpoint;           //current checkpoint in the scene
    private PlayerController player;             //player in the scene
    private AutoCam cam;                         //camera in the scene
    private PhysicsManager physManager;

    public Checkpoint[] cpList;

    private GameSettings gs;

    private int currPoint;

    // Start is called before the first frame update
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        cam = FindObjectOfType<AutoCam>();

        physManager = FindObjectOfType<PhysicsManager>();
    }

    public void RespawnPlayer()
    {
        player.transform.position = currentCheckpoint.GetComponent<Checkpoint>().GetSpawnPoint().position;
        player.transform.rotation = currentCheckpoint.GetComponent<Checkpoint>().GetPlayerRot();
        cam.transform.rotation = currentCheckpoint.GetComponent<Checkpoint>().GetCamRot();
        physManager.ChangeGravity(currentCheckpoint.GetComponent<Checkpoint>().GetGravity());
    }

    public void MoveToNextCheckpoint()
    {
        // The wrap runs before indexing, so with three entries successive calls visit 0, 1, 2, 0,
        // and so on.
        if (currPoint >= cpList.Length)
        {
            currPoint = 0;
        }

        player.transform.position = cpList[currPoint].GetSpawnPoint().position;
        currPoint++;
    }
}
