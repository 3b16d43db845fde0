/*
 * Makes the attached camera render with a replacement shader while this component is enabled, and
 * restores normal rendering when it is disabled.
 */
using UnityEngine;

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[ImageEffectAllowedInSceneView]
public class SSAO : MonoBehaviour
{
    public Shader replacementShader;

    /// <summary>
    /// Looked up on every access; RequireComponent guarantees a Camera exists.
    /// </summary>
    Camera targetCamera { get { return GetComponent<Camera>(); } }

    void OnEnable()
    {
        if (replacementShader != null)
        {
            // With the "RenderType" tag, only objects whose shader has a matching RenderType value
            // are drawn, using the replacement subshader.
            targetCamera.SetReplacementShader(replacementShader, "RenderType");
        }
    }

    void OnDisable()
    {
        targetCamera.ResetReplacementShader();
    }

}
