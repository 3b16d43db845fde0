/*
 * Ends a level when the player enters this trigger while the gravity direction equals
 * teleporterPlaneID. On entry it records the time and target scene on the TimeTakenBehaviour under
 * TimeTextParent, plays the transport sound and saves progress. It also starts GoToNextScene, and
 * from then on any of the listed inputs loads sceneID at once. If a cinematic camera is set,
 * GoToNextScene switches to it, freezes the player, hides the HUD and waits four seconds. It then
 * fades and loads the scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class TeleporterBehaviour : MonoBehaviour
{
    public int sceneID;
    private AudioSource sound;
    public AudioClip transportSound;
    public int teleporterPlaneID;

    private PhysicsManager _pm;
    private ParticleSystem _ps;

    public GameObject CinematicCamera;
    private bool isActive;

    void Start()
    {
        sound = GetComponent<AudioSource>();
        _pm = FindObjectOfType<PhysicsManager>();

        if (GameObject.Find("CinematicCamera"))
        {
            Debug.Log("hello");
        }
    }

    void Update()
    {
        if (isActive)
        {
            if (Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Pause"))
            {
                // Skipping can load the scene before the coroutine's wait and fade have finished.
                SceneManager.LoadScene(sceneID);
            }
        }
    }

    void OnTriggerEnter(Collider coll)
    {
        if (coll.CompareTag("Player") && _pm.gravityDirection == teleporterPlaneID)
        {
            TimeTakenBehaviour ttb = GameObject.Find("TimeTextParent").GetComponent<TimeTakenBehaviour>();
            ttb.InputTime();
            ttb.InputScene(sceneID);

            StartCoroutine(GoToNextScene());

            sound.PlayOneShot(transportSound, 1.0f);


            // Unlocks the next build index, never lowering what is saved; ButtonManager reads this
            // key to enable level buttons.
            PlayerPrefs.SetInt("SavedLevel", Mathf.Max(PlayerPrefs.GetInt("SavedLevel"), SceneManager.GetActiveScene().buildIndex + 1));



            isActive = true;
        }
    }

    IEnumerator GoToNextScene()
    {
        if (CinematicCamera)
        {
            CinematicCamera.SetActive(true);

            // Objects are looked up by name, so the scene needs ones named CameraRig, Player and
            // HUDCanvas, and they must be active when this runs.
            GameObject.Find("CameraRig").SetActive(false); //bad and slow way..

            GameObject.Find("Player").GetComponent<PlayerController>().enabled = false;
            GameObject.Find("Player").GetComponent<Rigidbody>().velocity = Vector3.zero;
            GameObject.Find("Player").GetComponent<Animator>().enabled = false;

            GameObject.Find("HUDCanvas").SetActive(false);


            yield return new WaitForSeconds(4.0f);
        }

        float fadeTime = GameObject.Find("SplashMenuObject").GetComponent<FadingScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);

        SceneManager.LoadScene(sceneID);
    }
}
