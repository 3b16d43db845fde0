/*
 * Fades the screen out through the FadingScript on "SplashMenuObject", then loads the scene with
 * the given build index after the returned fade time.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadSceneOnClick : MonoBehaviour
{

    public void LoadByIndex(int sceneIndex)
    {
        StartCoroutine(ToLevel(sceneIndex));
    }
    IEnumerator ToLevel(int index)
    {
        float fadeTime = GameObject.Find("SplashMenuObject").GetComponent<FadingScript>().BeginFade(1);
        yield return new WaitForSeconds(fadeTime);
        SceneManager.LoadScene(index);
    }
}
