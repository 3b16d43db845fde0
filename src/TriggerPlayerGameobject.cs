/*
 * When the player first enters the trigger, plays this object's AudioSource once and starts moving
 * the target linearly from its starting local position to targetLocalPosition over targetTime
 * seconds. Update drives the movement only after the trigger has fired.
 */
using UnityEngine;

public class TriggerPlayerGameobject : MonoBehaviour
{
    private PlayerController player;
    public GameObject target;
    public Vector3 targetLocalPosition;
    Vector3 targetStartPosition;
    float targetJourneyLength;
    public float targetTime;
    float startTime;
    bool initiateScript;
    bool activateOnce = true;
    private AudioSource _audio;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        // The start point is recorded in Start, so moves applied to the target before the trigger
        // fires are overwritten once the movement begins.
        targetStartPosition = target.transform.localPosition;
        targetJourneyLength = Vector3.Distance(targetStartPosition, targetLocalPosition);
        _audio = GetComponent<AudioSource>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            initiateScript = true;
            // Later entries reach ActivateOnce but leave startTime alone, so the movement never
            // restarts.
            ActivateOnce();
        }
    }
    void ActivateOnce()
    {
        if (activateOnce)
        {
            startTime = Time.time;
            activateOnce = false;
            // This needs an AudioSource on the same GameObject as this component.
            _audio.Play();
        }
    }
    // Linearly moves target in a direction, and at a time specified.
    void TargetGoToPosition()
    {
        // With targetTime 2, one second after entry the fraction is 0.5, so the target is halfway.
        // Lerp clamps values above 1, so after 2 s the target stays at the end point.
        float fractionOfJourney = (Time.time - startTime) / targetTime;
        target.transform.localPosition = Vector3.Lerp(targetStartPosition, targetLocalPosition, fractionOfJourney);
    }

    private void Update()
    {
        if (initiateScript)
        {
            // Runs every frame after the trigger, setting the target's localPosition even once the
            // end point is reached.
            TargetGoToPosition();
        }
    }
}
