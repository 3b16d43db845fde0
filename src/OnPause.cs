using UnityEngine;

/// <summary>
/// Escape pauses from the keyboard and the Pause button from a controller; time stops while either
/// is set.
/// </summary>
public class OnPause : MonoBehaviour
{
    public static bool isPaused;
    public static bool isPausedController;

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            isPaused = !isPaused;
        }

        if (Input.GetButtonDown("Pause"))
        {
            isPausedController = !isPausedController;
        }

        Time.timeScale = (isPaused || isPausedController) ? 0.0f : 1.0f;
    }
}
