using UnityEngine;

public class PulseLight : MonoBehaviour
{
    private Light mLight;
    public float PULSE_RANGE = 4.0f;
    public float PULSE_SPEED = 3.0f;
    public float PULSE_MINIMUM = 1.0f;

    // Start is called before the first frame update
    void Start()
    {
        mLight = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        // Range oscillates between PULSE_MINIMUM and PULSE_RANGE: with defaults, 1 to 4 and back
        // every 2 seconds.
        mLight.range = PULSE_MINIMUM + Mathf.PingPong(Time.time * PULSE_SPEED, PULSE_RANGE - PULSE_MINIMUM);
    }
}
