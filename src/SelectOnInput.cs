/*
 * Selects a chosen menu button and frees the mouse cursor on start. After the object has been
 * disabled and enabled again, it selects that button once more on the first vertical menu input.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class SelectOnInput : MonoBehaviour
{
    public EventSystem eventSystem;
    public GameObject selectedObject;
	
    private bool buttonSelected;

    void Start(){
        eventSystem.SetSelectedGameObject(selectedObject);
        buttonSelected = true;
        Cursor.visible = true;
		Cursor.lockState = CursorLockMode.None;
    }

    // Update is called once per frame
    void Update ()
    {
		
        // Only the first nonzero input after re-enabling reselects; buttonSelected then blocks any
        // further reselects.
        if (Input.GetAxisRaw("VerticalMenu") != 0 && buttonSelected == false)
        {
            eventSystem.SetSelectedGameObject(selectedObject);
            buttonSelected = true;
        }
    }

    private void OnDisable()
    {
        buttonSelected = false;
    }
    
}
