/*
 * Loads a level picked in the menu after a screen fade. ConfirmSelection starts GoToLevel, which
 * waits for the duration returned by the SplashMenuObject's FadingScript. It then loads the scene
 * for level ID 1 or 2; any other ID loads the main menu.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelSelectBehaviour : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void ConfirmSelection(int levelID)
    {
        StartCoroutine(GoToLevel(levelID));
    }

    IEnumerator GoToLevel(int levelID)
    {
        float fadeTime = GameObject.Find("SplashMenuObject").GetComponent<FadingScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);

        switch (levelID)
        {
            case 1: SceneManager.LoadScene("Level01"); break;
            case 2: SceneManager.LoadScene("Level02"); break;
            default: SceneManager.LoadScene("MainMenu"); break;
        }
    }
}
