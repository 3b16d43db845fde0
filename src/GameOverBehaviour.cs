/*
 * Shows the game over panel when GameOver is called and lets its buttons restart the level or load
 * the level select or main menu. Each of these calls first fades the screen and loads only after
 * the fade time.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using UnityEngine.EventSystems;


public class GameOverBehaviour : MonoBehaviour
{
    // reference to game over panel to enable at game over.
    public GameObject gameOverPanel;

    EventSystem es;

    void Start()
    {
        // A GameObject named "EventSystem" with an EventSystem component must exist, or Start
        // throws.
        es = GameObject.Find("EventSystem").GetComponent<EventSystem>();
        gameOverPanel.SetActive(false);
    }

    void Update()
    {
        // Clearing and then setting the selection again each frame puts firstSelectedGameObject
        // back as the selected object every frame.
        es.SetSelectedGameObject(null);
        es.SetSelectedGameObject(es.firstSelectedGameObject);
    }

    // function triggered when player dies. Shows game over panel.
    public void GameOver()
    {
        gameOverPanel.SetActive(true);
    }


    // The following methods are called by the on screen buttons.

    public void RestartGame()
    {
        StartCoroutine(GoToLevel("restart"));
    }

    public void ReturnToLevelSelect()
    {
        StartCoroutine(GoToLevel("levelselect"));
    }
    public void ReturnToMainMenu()
    {
        StartCoroutine(GoToLevel("mainmenu"));
    }

    IEnumerator GoToLevel(string nextLevel)
    {
        // BeginFade(1) returns how long the fade takes. This needs an object named
        // "SplashMenuObject" with a FadingScript.
        float fadeTime = GameObject.Find("SplashMenuObject").GetComponent<FadingScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        // A string that matches no case still waits out the fade but loads nothing.
        switch (nextLevel)
        {
            case "restart":
                SceneManager.LoadScene(SceneManager.GetActiveScene().buildIndex);
                break;
            case "levelselect":
                SceneManager.LoadScene("LevelSelectScene");
                break;
            case "mainmenu":
                SceneManager.LoadScene("MainMenu");
                break;
        }

    }

}
