using UnityEngine;

public class QuitOnClick : MonoBehaviour
{
    //Method called when pressing quit button on main menu.
    public void Quit()
    {
        // Application.Quit is ignored in the editor and in web builds.
        Application.Quit();
    }
}
