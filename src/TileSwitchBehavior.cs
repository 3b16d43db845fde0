/*
 * Floor tile that steps from red to yellow to green each time the player leaves it, and stays
 * green after that. Start paints the TileColor set in the inspector. Values outside 0 to 2 only
 * log a message and leave the material unchanged.
 */
using UnityEngine;

public class TileSwitchBehavior : MonoBehaviour
{
    public int TileColor;
    private Renderer _rend;

    private void ChangeTileColor()
    {
        switch(TileColor)
        {
            case 0: _rend.material.color = Color.red; break;
            case 1: _rend.material.color = Color.yellow; break;
            case 2: _rend.material.color = Color.green; break;
            default: Debug.Log("No such tile color!"); break;
        }
    }

    // Start is called before the first frame update
    void Start()
    {
        _rend = GetComponent<Renderer>();
        ChangeTileColor();
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnCollisionExit(Collision other)
    {
        if(other.collider.CompareTag("Player"))
        {
            TileColor++;

            if (TileColor > 2)
            {
                TileColor = 2;
            }

            ChangeTileColor();
        }
    }
}
