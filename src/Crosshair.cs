/*
 * Draws a centred crosshair texture each frame, choosing among three textures from the aim state
 * reported by the FireGun on the same GameObject. Update picks the texture and recomputes the
 * centred rect, and OnGUI draws it unless the game is paused.
 */
using UnityEngine;

public class Crosshair : MonoBehaviour {

    public Texture2D crosshairDefault;
    public Texture2D crosshairBlack;
    public Texture2D crosshairRed;

    public Rect position;

    Texture2D currTexture;
    FireGun fireGun;

    void Start()
    {
        currTexture = crosshairDefault;
		// FireGun must be on this same GameObject, because Update reads it every frame.
		fireGun = GetComponent<FireGun>();
    }

    void Update()
    {
        // Depending on script order, this can be the state FireGun set in the previous frame.
        ChangeImage(fireGun.GetCurrState());

        // The subtraction is integer division, so for a 1920x1080 screen and a 64x64 texture the
        // rect starts at (928, 508).
        position = new Rect((Screen.width - currTexture.width) / 2,
                        (Screen.height - currTexture.height) / 2,
                         currTexture.width, currTexture.height);        
    }

    void OnGUI()
    {
       // Draws only while neither pause flag is set.
       if(OnPause.isPaused==false && OnPause.isPausedController == false){
        GUI.DrawTexture(position, currTexture);
       }
    }

    /// <summary>
    /// Every CrosshairState value has a case, so each frame ends with one of the three textures
    /// set.
    /// </summary>
    void ChangeImage(FireGun.CrosshairState currState)
    {
        switch(currState)
        {
            case FireGun.CrosshairState.NormalRay:
                currTexture = crosshairDefault;
                break;
              case FireGun.CrosshairState.RayOnBox:
                currTexture = crosshairBlack;
                break;
            case FireGun.CrosshairState.RayOnWall:
                currTexture = crosshairRed;
                break;
        }
    }
}
