using UnityEngine;

/// <summary>
/// Camera rig that follows the target's position and rotation; the camera under it orbits the
/// target through CameraController.
/// </summary>
public class AutoCam : MonoBehaviour
{
    public Camera mainCamera;
    public Transform target;

    void LateUpdate()
    {
        transform.position = target.position;
        transform.rotation = target.rotation;
    }
}
