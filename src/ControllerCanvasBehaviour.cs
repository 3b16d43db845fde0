/*
 * Shows a series of control-hint sprites on one Image and fades them out. NextImage advances
 * currentImg and fades the new sprite in. From index 1 on, Update counts displayTimer down and
 * fades the image out when it expires, then resets the timer. Index 0 stays until StopDisplaying
 * is called; after that, Update repeats the fade-out every frame while nothing is displaying.
 */
using UnityEngine;
using UnityEngine.UI;

public class ControllerCanvasBehaviour : MonoBehaviour
{
     public Sprite[] images;    //0 = stick, 1 = color shift, 2 = flipped color shift
     public Image currentImage;
     private int currentImg;
     private int noOfImages;
     private bool isDisplaying;
    public float displayTimer;
    private float _displayTimer;

    void Awake()
    {
        noOfImages = images.Length;

        // Working copy of the timer, so the inspector value can refill it after each fade.
        _displayTimer = displayTimer;
    }

    // Start is called before the first frame update
    void Start()
    {
        isDisplaying = true;
    }

    // Update is called once per frame
    void Update()
    {
        UpdateDisplay();
    }

    void UpdateDisplay()
    {
        if(!isDisplaying)
        {
            isDisplaying = false;
            FadeOut();
        }

        if(isDisplaying && currentImg >= 1)
        {
            //passive fading
            _displayTimer -= Time.deltaTime;

            if (_displayTimer <= 0.0f)
            {
                isDisplaying = false;
                FadeOut();
                _displayTimer = displayTimer;
            }
        }

    }

    void FadeOut()
    {
        if(noOfImages != 0)
        {
            // Fades to fully transparent white over 0.75 seconds, ignoring time scale and using
            // alpha.
            currentImage.CrossFadeColor(new Color(1.0f, 1.0f, 1.0f, 0.0f), 0.75f, true, true);
        }
        
    }

    public int GetCurrentImage()
    {
        return currentImg;
    }

    public void StopDisplaying() //if jump was the initial input, this should be immediately stopped!
    {
        if(isDisplaying && currentImg == 0)
        {
            isDisplaying = false;
        }
    }

    public void SetImage(int i)
    {
        currentImage.sprite = images[i];
    }

    public void NextImage()
    {
        currentImg++;

        isDisplaying = true;

        // Callers must not advance past the last sprite, or this index is out of range.
        currentImage.sprite = images[currentImg];
        currentImage.color = Color.white;
        currentImage.CrossFadeColor(Color.white, 0.25f, true, true);

    }
}
