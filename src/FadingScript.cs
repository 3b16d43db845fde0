using UnityEngine;

/// <summary>
/// Draws a texture over the whole screen, fading toward black (direction 1) or clear (-1).
/// </summary>
public class FadingScript : MonoBehaviour
{
    public Texture2D fadeOutTexture;
    public float fadeSpeed = 0.8f;

    private float alpha = 0.0f;
    private int fadeDir = -1;

    void OnGUI()
    {
        alpha = Mathf.Clamp(alpha + fadeDir * fadeSpeed * Time.deltaTime, 0.0f, 1.0f);

        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);
    }

    /// <summary>
    /// Returns the seconds that a whole fade takes.
    /// </summary>
    public float BeginFade(int direction)
    {
        fadeDir = direction;
        return 1.0f / fadeSpeed;
    }
}
