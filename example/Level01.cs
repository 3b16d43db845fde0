using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The engine's part: this project's layers and build scenes, and Level01 built as its scene would
/// be. The player stands at the origin facing +z on a floor; ahead are a checkpoint pad (z 5) and a
/// gravity box (z 15); to the right a KillPlayer volume, to the left the teleporter to Level02.
/// </summary>
public class Level01
{
    public PhysicsManager physics;
    public LevelManager levelManager;
    public GameObject player;
    public PlayerController playerController;
    public FireGun gun;
    public AutoCam rig;
    public CameraController cameraController;
    public GameObject checkpoint;
    public GameObject box;
    public GameObject killZone;
    public GameObject teleporter;
    public GameObject gameOverPanel;
    public Text displayText;
    public Text timeText;

    /// <summary>
    /// Starts the engine afresh with this project's layers and build scenes, and loads the scene.
    /// </summary>
    public static void Open(string scene)
    {
        Engine.Reset();
        Engine.layers["Player"] = 8;
        Engine.layers["Glass"] = 9;
        Engine.layers["Checkpoint"] = 10;
        Engine.scenes.AddRange(new[] { "ControllerScene", "MainMenu", "LevelSelectScene", "Level01", "Level02", "Level03", "Level04", "Level05", "Level06" });
        SceneManager.LoadScene(scene);
    }

    public Level01()
    {
        Open("Level01");
        physics = new GameObject("PhysicsManager").AddComponent<PhysicsManager>();
        levelManager = new GameObject("LevelManager").AddComponent<LevelManager>();
        new GameObject("SplashMenuObject").AddComponent<FadingScript>().fadeOutTexture = new Texture2D(1, 1);
        timeText = new GameObject("TimeTextParent").AddComponent<Text>();
        timeText.gameObject.AddComponent<TimeTakenBehaviour>();
        displayText = new GameObject("DisplayText").AddComponent<Text>();
        displayText.gameObject.AddComponent<DisplayTextBehaviour>();
        new GameObject("EventSystem").AddComponent<EventSystem>().firstSelectedGameObject = new GameObject("RestartButton");
        gameOverPanel = new GameObject("GameOverPanel");
        new GameObject("GameOver").AddComponent<GameOverBehaviour>().gameOverPanel = gameOverPanel;
        Box("Floor", new Vector3(0, -0.5f, 20), new Vector3(40, 1, 80), false);

        player = Box("Player", new Vector3(0, 1, 0), new Vector3(1, 2, 1), false);
        player.tag = "Player";
        player.layer = 8;
        player.AddComponent<Rigidbody>();
        player.AddComponent<Animator>();
        player.AddComponent<AudioSource>();
        playerController = player.AddComponent<PlayerController>();
        playerController.respawnDelay = 2.0f;
        gun = player.AddComponent<FireGun>();
        typeof(FireGun).GetField("physManager", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(gun, physics);
        gun.fireRate = 1.0f;
        gun.canShootGrav = true;
        gun.canShootAntiGrav = true;
        gun.bulletParticle = Bullet("GravBullet");
        gun.bulletAntiParticle = Bullet("AntiGravBullet");
        gun.hitParticle = Engine.Prefab("HitParticle");
        gun.hitParticle.AddComponent<ParticleSystem>();
        gun.addGravitySound = new AudioClip { name = "addGravity" };
        gun.removeGravitySound = new AudioClip { name = "removeGravity" };
        var crosshair = player.AddComponent<Crosshair>();
        crosshair.crosshairDefault = new Texture2D(32, 32);
        crosshair.crosshairBlack = new Texture2D(32, 32);
        crosshair.crosshairRed = new Texture2D(32, 32);

        rig = new GameObject("CameraRig").AddComponent<AutoCam>();
        rig.target = player.transform;
        var cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.transform.SetParent(rig.transform);
        rig.mainCamera = cam.AddComponent<Camera>();
        cameraController = cam.AddComponent<CameraController>();
        cameraController.thisPlayer = player.transform;
        cameraController.thisPhysicsManager = physics;

        // A pad in the floor, so that it stands between the player and the camera nowhere.
        checkpoint = Box("Checkpoint", new Vector3(0, 0, 5), new Vector3(6, 0.2f, 2), true);
        checkpoint.layer = 10;
        checkpoint.AddComponent<Checkpoint>();
        var spawnPoint = new GameObject("SpawnPoint");
        spawnPoint.transform.position = new Vector3(0, 1, 5);
        spawnPoint.transform.SetParent(checkpoint.transform);

        box = Box("GravBox", new Vector3(0, 1, 15), new Vector3(2, 2, 2), false);
        box.tag = "GravBox";
        box.AddComponent<Rigidbody>();
        box.AddComponent<BoxBehaviour>();
        box.AddComponent<GravBoxDirection>();
        for (int id = 1; id <= 6; id++)
        {
            var ps = new GameObject("psGravID" + id);
            ps.transform.SetParent(box.transform);
            ps.AddComponent<ParticleSystem>();
            ps.AddComponent<psGravID>().myID = id;
        }

        killZone = Box("KillZone", new Vector3(6, 1, 10), new Vector3(2, 4, 20), true);
        killZone.AddComponent<KillPlayer>();

        teleporter = Box("Teleporter", new Vector3(-6, 1, 5), new Vector3(2, 4, 2), true);
        teleporter.AddComponent<AudioSource>();
        var teleport = teleporter.AddComponent<TeleporterBehaviour>();
        teleport.sceneID = 4;
        teleport.teleporterPlaneID = 1;
        teleport.transportSound = new AudioClip { name = "transport" };
    }

    public static GameObject Box(string name, Vector3 position, Vector3 size, bool trigger)
    {
        var go = new GameObject(name);
        go.transform.position = position;
        var collider = go.AddComponent<BoxCollider>();
        collider.size = size;
        collider.isTrigger = trigger;
        return go;
    }

    static GameObject Bullet(string name)
    {
        var bullet = Engine.Prefab(name);
        bullet.AddComponent<ParticleSystem>();
        bullet.AddComponent<ParticleLine>().startLifetime = 0.5f;
        return bullet;
    }
}
