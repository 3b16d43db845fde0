/*
 * Drives the player's gun: each frame it casts a ray from the camera centre, classifies what it
 * hits, and sets the aim state that Crosshair reads through GetCurrState. Fire1 on a GravBox
 * applies the physics manager's gravity direction, and Fire2 removes gravity from it. Fire2 on a
 * wall-like surface places or moves black holes. In every other case a shot only plays sound and a
 * particle bolt along the camera's forward direction. All shot types share one fire-rate timer,
 * and each effect on the target is applied by a coroutine half a second after the shot.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FireGun : MonoBehaviour {

    [Header("GameObject")]
    public GameObject blackHole;
    public GameObject hitParticle;
    public GameObject bulletParticle;
    public GameObject bulletAntiParticle;

    public bool shooting;

    //refrences to retrieve camera data

    AutoCam camRig;

    [Header("Gun Variables")]
    public float shootDistance = 500f;
    /// <summary>
    /// This holds the earliest time another shot is allowed. Any shot type sets it, so one gate
    /// covers Fire1 and Fire2 together.
    /// </summary>
    float nextFire;
    public float fireRate;

    WaitForSeconds shotDuration = new WaitForSeconds(.07f);

    Crosshair crossHair;

    [Header("Gun Toggles")]
    public bool canShootGrav;
    public bool canShootAntiGrav;
    public bool canShootBlackHole;
    public bool canShootBhTwice;

    [Header("Audio")]
    [SerializeField]
    PhysicsManager physManager;
    AudioSource sound;
    public AudioClip addGravitySound;
    public AudioClip removeGravitySound;
    public AudioClip blackHoleSound;
    /// <summary>
    /// Volume for gun shot sounds; black hole placement plays at full volume instead.
    /// </summary>
    float vol = .6f;


    public LayerMask ignoreLayer;
    /// <summary>
    /// Reset to NormalRay at the start of every Update, then raised to RayOnBox or RayOnWall by
    /// what the ray hits.
    /// </summary>
    CrosshairState currState;

    PlayerController player;

    void Awake()
    {
        sound = GetComponent<AudioSource>();
    }

    void Start()
    {
        crossHair = GetComponent<Crosshair>();
        // Overwrites any mask set in the Inspector with every layer except Player, Glass and
        // Checkpoint, so the aim ray passes through those. C# masks the shift count, so a missing
        // layer name (-1) would clear bit 31.
        ignoreLayer = ~((1 << LayerMask.NameToLayer("Player")) |
                        (1 << LayerMask.NameToLayer("Glass")) |
                        (1 << LayerMask.NameToLayer("Checkpoint")));
        // Both are looked up once and used every Update, so an AutoCam and a PlayerController must
        // be in the scene when Start runs.
        camRig = FindObjectOfType<AutoCam>();
        player = FindObjectOfType<PlayerController>();

        currState = CrosshairState.NormalRay;
    }

    /// <summary>
    /// The RaycastHit struct is captured at shot time, but physManager.gravityDirection is read
    /// after the delay. The hit collider must carry both BoxBehaviour and GravBoxDirection.
    /// </summary>
    IEnumerator ParticleHit(Vector3 hitPoint, RaycastHit hit)
    {
        yield return new WaitForSeconds(.5f);
        Instantiate(hitParticle, hitPoint, Quaternion.LookRotation(hit.normal));
        hit.collider.gameObject.GetComponent<BoxBehaviour>().ChangeGravity(physManager.gravityDirection);
        hit.collider.GetComponent<GravBoxDirection>().changeGrav = true;
        hit.collider.GetComponent<GravBoxDirection>().gravityID = physManager.gravityDirection;
    }

    IEnumerator ShootAntiGrav(Vector3 hitPoint, RaycastHit hit)
    {
        yield return new WaitForSeconds(.5f);
        Instantiate(hitParticle, hitPoint, Quaternion.LookRotation(hit.normal));
        // Boxes whose GetGrav() returns false get only the hit particle and stay unchanged.
        if (hit.collider.gameObject.GetComponent<BoxBehaviour>().GetGrav() == true)
        {
            hit.collider.gameObject.GetComponent<BoxBehaviour>().ChangeGravity(8);
            hit.collider.GetComponent<GravBoxDirection>().changeGrav = true;
        }
    }

    /// <summary>
    /// Called once per existing hole, so with two holes both are replaced by new ones at the same
    /// hit point; called with null, it only places a new hole.
    /// </summary>
    IEnumerator BlackHoleMove(GameObject obj, AudioSource holeSound, RaycastHit hit)
    {
        // Callers count the existing holes before this delay. A second shot inside the half second
        // sees the old count and can start its own placements.
        yield return new WaitForSeconds(.5f);
        Destroy(obj);
        holeSound.PlayOneShot(blackHoleSound, 1f);
        GameObject instance = Instantiate(blackHole);
        instance.transform.position = hit.point;
        // The hole takes the rotation of the hit object's transform, not the orientation of the
        // surface normal.
        instance.transform.rotation = hit.collider.transform.rotation;
    }

    void Update()
    {
        // A viewport point with z 0 lies at the camera position, so the ray starts at the camera
        // and follows the camera's forward direction.
        Vector3 rayOrigin = camRig.mainCamera.ViewportToWorldPoint(new Vector3(.5f, .5f, 0));
        currState = CrosshairState.NormalRay;
        RaycastHit hit;
        if (Physics.Raycast(rayOrigin, camRig.mainCamera.transform.forward, out hit, shootDistance, ignoreLayer))
        {
            Vector3 target = hit.point;
            RaycastHit hitPlayer;
            Physics.Raycast(player.transform.position, target - player.transform.position, out hitPlayer, 100);
            Debug.DrawRay(player.transform.position, target - player.transform.position, Color.red);

            //activates gravity manipulation scripts on boxes first
            if (hit.collider.tag == "GravBox")
            {
                // The crosshair shows RayOnBox on any GravBox, even when both gravity toggles are
                // off.
                currState = CrosshairState.RayOnBox;
                //gravity adding effect
                if (canShootGrav == true)
                {
                    // The axis check lets an analog trigger fire as well as a button.
                    if (Input.GetButton("Fire1") || Input.GetAxis("Fire1") > 0)
                    {
                        // For example, with fireRate 0.5, a shot at t=10 blocks all shots until
                        // t>10.5. Because Fire1 sets nextFire first, a Fire2 press in the same
                        // frame fails its own check.
                        if (Time.time > nextFire)
                        {
                            shooting = true;
                            nextFire = Time.time + fireRate;
                            sound.PlayOneShot(addGravitySound, vol);

                            StartCoroutine(ShotEffect());

                            StartCoroutine(ParticleHit(target, hit));
                            GameObject instance = Instantiate(bulletParticle);
                            // ParticleLine reads these endpoints in its LateUpdate, so they must
                            // be set before its first frame.
                            instance.GetComponent<ParticleLine>().startPosition = player.transform.position;
                            instance.GetComponent<ParticleLine>().endPosition = target;
                        }
                    }
                }

                //gravity removing effect
                if (Input.GetButton("Fire2") || Input.GetAxis("Fire2") > 0)
                {
                    if (Time.time > nextFire)
                    {
                        if (canShootAntiGrav == true && hit.collider.tag == "GravBox")
                        {
                            shooting = true;
                            nextFire = Time.time + fireRate;
                            currState = CrosshairState.RayOnBox;
                            sound.PlayOneShot(removeGravitySound, vol);

                            StartCoroutine(ShotEffect());

                            StartCoroutine(ShootAntiGrav(target, hit));
                            GameObject instance = Instantiate(bulletAntiParticle);
                            instance.GetComponent<ParticleLine>().startPosition = player.transform.position;
                            instance.GetComponent<ParticleLine>().endPosition = target;
                        }
                    }

                }
            }
            else
            {
                //black hole effect
                if (canShootBlackHole == true)
                {
                    // Only these tags accept black holes. Any other non-GravBox surface falls
                    // through to the plain shot.
                    if (hit.collider.tag == "Wall" || hit.collider.CompareTag("BoxSwitch") || hit.collider.CompareTag("GravBoxSwitch") || hit.collider.CompareTag("Lava") || hit.collider.CompareTag("MovingPlatform"))
                    {
                        currState = CrosshairState.RayOnWall;
                        if (Input.GetButton("Fire2") || Input.GetAxis("Fire2") > 0)
                        {

                            if (Time.time > nextFire)
                            {
                                shooting = true;
                                nextFire = Time.time + fireRate;


                                sound.PlayOneShot(removeGravitySound, vol);


                                StartCoroutine(ShotEffect());

                                GameObject instance = Instantiate(bulletAntiParticle);
                                instance.GetComponent<ParticleLine>().startPosition = player.transform.position;
                                instance.GetComponent<ParticleLine>().endPosition = target;

                                GameObject[] blackHoles = GameObject.FindGameObjectsWithTag("BlackHole");

                                // With canShootBhTwice, one existing hole leads to a second being
                                // placed. Once two exist, the next shot moves both.
                                int allowedHoles = 1;
                                if (canShootBhTwice == true)
                                {
                                    allowedHoles = 2;
                                }

                                // Holes move once the count reaches the limit; below it the
                                // shot places one more.
                                if (blackHoles.Length >= allowedHoles)
                                {
                                    foreach (GameObject hole in blackHoles)
                                    {
                                        StartCoroutine(BlackHoleMove(hole, sound, hit));
                                    }
                                }
                                else
                                {
                                    StartCoroutine(BlackHoleMove(null, sound, hit));
                                }
                            }
                        }
                    }
                    else
                    {
                        // Also reached when black holes are disabled or the ray hits nothing, so
                        // aiming anywhere else still fires a plain shot.
                        CannotDoAnythingButFireAnyway();
                    }
                }
                else
                {
                    CannotDoAnythingButFireAnyway();
                }
            }
        }
        else
        {
            CannotDoAnythingButFireAnyway();
        }
    }

    /// <summary>
    /// Fires a shot with no effect on any object. Fire1 needs no toggle here, but Fire2 needs
    /// canShootAntiGrav.
    /// </summary>
    void CannotDoAnythingButFireAnyway()
    {
        if (Input.GetButton("Fire1") || Input.GetAxis("Fire1") > 0)
        {
            if (Time.time > nextFire)
            {
                shooting = true;
                nextFire = Time.time + fireRate;
                currState = CrosshairState.NormalRay;

                sound.PlayOneShot(addGravitySound, vol);

                StartCoroutine(ShotEffect());

                GameObject instance = Instantiate(bulletParticle);
                instance.GetComponent<ParticleLine>().startPosition = player.transform.position;
                // The bolt ends 100 units from the player along the camera's forward direction. A
                // player at the origin facing +z gives (0, 0, 100).
                instance.GetComponent<ParticleLine>().endPosition = player.transform.position + camRig.mainCamera.transform.forward * 100;
            }
        }


        //gravity removing effect
        if (Input.GetButton("Fire2") || Input.GetAxis("Fire2") > 0)
        {
            if (canShootAntiGrav == true && Time.time > nextFire)
            {
                shooting = true;
                nextFire = Time.time + fireRate;
                currState = CrosshairState.NormalRay;

                sound.PlayOneShot(removeGravitySound, vol);

                StartCoroutine(ShotEffect());

                GameObject instance = Instantiate(bulletAntiParticle);
                instance.GetComponent<ParticleLine>().startPosition = player.transform.position;
                instance.GetComponent<ParticleLine>().endPosition = player.transform.position + camRig.mainCamera.transform.forward * 100;
            }
        }

    }

    /// <summary>
    /// Crosshair calls this every frame to pick its texture.
    /// </summary>
    public CrosshairState GetCurrState()
    {
        return currState;
    }

    IEnumerator ShotEffect()
    {
        yield return shotDuration;
    }

    public enum CrosshairState
    {
        NormalRay,
        RayOnBox,
        RayOnWall
    }
}
