using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows a message on the Text for displayTime seconds.
/// </summary>
public class DisplayTextBehaviour : MonoBehaviour
{
    public float displayTime = 2.0f;

    private Text _text;
    private float _timer;

    void Start()
    {
        _text = GetComponent<Text>();
    }

    void Update()
    {
        if (_timer > 0.0f)
        {
            _timer -= Time.deltaTime;

            if (_timer <= 0.0f)
            {
                _text.text = "";
            }
        }
    }

    public void AddText(string text)
    {
        _text.text = text;
        _timer = displayTime;
    }
}
