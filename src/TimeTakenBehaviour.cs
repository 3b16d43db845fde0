using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Records and shows the time the level took, and the scene that follows.
/// </summary>
public class TimeTakenBehaviour : MonoBehaviour
{
    public float timeTaken;
    public int nextScene;

    private Text _text;

    void Start()
    {
        _text = GetComponent<Text>();
    }

    public void InputTime()
    {
        timeTaken = Time.timeSinceLevelLoad;
        _text.text = timeTaken.ToString("0.00");
    }

    public void InputScene(int scene)
    {
        nextScene = scene;
    }
}
