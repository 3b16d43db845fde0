using UnityEngine;

/// <summary>
/// Corners of the main camera's near clip plane, for the camera's occlusion checks.
/// </summary>
public static class Helper
{
    public struct ClipPlanePoints
    {
        public Vector3 UpperLeft;
        public Vector3 UpperRight;
        public Vector3 LowerLeft;
        public Vector3 LowerRight;
    }

    public static ClipPlanePoints ClipPlaneAtNear(Vector3 pos)
    {
        return ClipPlaneProject(pos, 1.0f);
    }

    /// <summary>
    /// The near plane's corners with the camera at pos, the half width and height scaled by ratio.
    /// </summary>
    public static ClipPlanePoints ClipPlaneProject(Vector3 pos, float ratio)
    {
        var clipPlanePoints = new ClipPlanePoints();

        var cam = Camera.main;
        var transform = cam.transform;
        var distance = cam.nearClipPlane;
        var height = distance * Mathf.Tan(cam.fieldOfView / 2 * Mathf.Deg2Rad) * ratio;
        var width = height * cam.aspect;
        var centre = pos + transform.forward * distance;

        clipPlanePoints.UpperLeft = centre - transform.right * width + transform.up * height;
        clipPlanePoints.UpperRight = centre + transform.right * width + transform.up * height;
        clipPlanePoints.LowerLeft = centre - transform.right * width - transform.up * height;
        clipPlanePoints.LowerRight = centre + transform.right * width - transform.up * height;

        return clipPlanePoints;
    }
}
