using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hint screen that returns to the main menu after timer seconds or on any confirm or cancel input.
/// </summary>
public class ControllerSceneBehaviour : MonoBehaviour
{
    public float timer;
    private float _currentTimer;
    public Image BG;
    public Image controllerImg;

    void Awake()
    {
        _currentTimer = timer;
        //the screen is being filled with black
        // Sizes the background to the screen in pixels.
        BG.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    // Start is called before the first frame update
    void Start()
    {
        //this is just for double confirmation.
        BG.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
    }

    // Update is called once per frame
    void Update()
    {
        UpdateScene();
    }

    void AdjustBackground()
    {
        BG.rectTransform.sizeDelta = new Vector2(Screen.width, Screen.height);
    }
    
    void UpdateScene()
    {
        _currentTimer -= Time.deltaTime;

        if (Input.GetButton("Fire1") || Input.GetButton("Fire2") || Input.GetButtonDown("Jump") || Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Return) || Input.GetButtonDown("Pause")) 
        {
            _currentTimer = -1.0f;
        }

        // Once expired this starts a new fade coroutine every frame until the scene changes.
        if (_currentTimer <= 0.0f)
        {
            StartCoroutine(GoToMainMenu());
        }
    }

    IEnumerator GoToMainMenu()
    {
        float fadeTime = GameObject.Find("SplashMenuObject").GetComponent<FadingScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);

        UnityEngine.SceneManagement.SceneManager.LoadScene("MainMenu");
    }
}
