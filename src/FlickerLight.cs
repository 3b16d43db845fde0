using UnityEngine;

/// <summary>
/// Toggles the light on about 10% of frames, so the flicker rate follows frame rate.
/// </summary>
public class FlickerLight : MonoBehaviour
{
    private Light mLight;

    // Start is called before the first frame update
    void Start()
    {
        mLight = GetComponent<Light>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Random.value > 0.9)
        {
            if (mLight.enabled)
            {
                mLight.enabled = false;
            }
            else
            {
                mLight.enabled = true;
            }
        }
    }
}
