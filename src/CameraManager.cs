/*
 * Plays a short cutscene the first time each gravity-box switch turns active. Update polls every
 * switch, marks it in switched and starts SwitchCam with the same index, so cameras and
 * gravboxSwitches are paired by position. SwitchCam shows that camera for two seconds while the
 * player camera, controller, animator and crosshair are off, and stops the player's motion, then
 * turns them back on.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CameraManager : MonoBehaviour
{
    public GameObject[] cameras;
    public AutoCam playerCam;
    public GravBoxSwitch[] gravboxSwitches;
    private bool[] switched;
    public GameObject player;
    public Crosshair crosshair;

    // Start is called before the first frame update
    void Start()
    {
        // One flag per switch; flags are never cleared, so each switch plays its cutscene at most
        // once per scene load.
        switched = new bool[gravboxSwitches.Length];
    }

    // Update is called once per frame
    void Update()
    {
        for (int i = 0; i < gravboxSwitches.Length; i++)
        {
            if (gravboxSwitches[i].active && !switched[i])
            {
                switched[i] = true;
                StartCoroutine(SwitchCam(i));
            }
        }
    }

    IEnumerator SwitchCam(int i)
    {
        // An empty or destroyed camera slot skips the whole cutscene, and the player is never
        // frozen.
        if (cameras[i])
        {
            cameras[i].SetActive(true);

            playerCam.enabled = false;

            player.GetComponent<PlayerController>().enabled = false;
            player.GetComponent<Rigidbody>().velocity = Vector3.zero;
            player.GetComponent<Animator>().enabled = false;

            crosshair.enabled = false;

            yield return new WaitForSeconds(2.0f);

            cameras[i].SetActive(false);
            playerCam.enabled = true;

            player.GetComponent<PlayerController>().enabled = true;
            player.GetComponent<Animator>().enabled = true;

            crosshair.enabled = true;
        }
    }
}
