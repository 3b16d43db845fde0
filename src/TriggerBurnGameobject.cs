/*
 * When the player enters this trigger, switches the target's renderer to the shader found by name
 * "Unlit/DissolveShader".
 */
using UnityEngine;

public class TriggerBurnGameobject : MonoBehaviour
{
    Shader dissolveShader;
    private PlayerController player;
    private Renderer _rend;
    public GameObject target;

    // Use this for initialization
    void Start()
    {
        player = FindObjectOfType<PlayerController>();
        // Shader.Find only finds shaders included in the build, so this shader must be referenced
        // or always included.
        dissolveShader = Shader.Find("Unlit/DissolveShader");
        _rend = target.GetComponent<Renderer>();
    }
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Reading .material gives this renderer its own material instance, so other objects
            // sharing the material keep their shader.
            _rend.material.shader = dissolveShader;
        }
    }

    void EnableGameObject()
    {
        target.SetActive(true);
    }
    
}
