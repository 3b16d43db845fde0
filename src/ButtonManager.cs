/*
 * Unlocks level-select buttons from the SavedLevel player preference, which the teleporter sets to
 * the next build index. Start reads it once, and each frame buttons 2 to 6 become interactable
 * once it reaches 4 to 8; buttons are never locked again.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonManager : MonoBehaviour
{

    public Button level1;
    public Button level2;
    public Button level3;
    public Button level4;
    public Button level5;
    public Button level6;

    private int savedLevel;

    // Start is called before the first frame update
    void Start()
    {
        // GetInt gives 0 for a missing key, so on first play this script unlocks nothing.
        savedLevel = PlayerPrefs.GetInt("SavedLevel");
        Debug.Log(savedLevel);
    }

    // Update is called once per frame
    void Update()
    {
        if(savedLevel >= 4)
        {
            level2.interactable = true;
        }

        if (savedLevel >= 5)
        {
            level3.interactable = true;
        }

        if(savedLevel >= 6)
        {
            level4.interactable = true;
        }

        if (savedLevel >= 7)
        {
            level5.interactable = true;
        }

        if (savedLevel >= 8)
        {
            level6.interactable = true;
        }
    }
}
