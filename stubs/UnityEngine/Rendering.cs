// Stand-in for the Unity engine, not the engine: cameras, lights, renderers, particles, the GUI and
// audio. It draws and plays nothing; it records what it was asked to draw or play, for the host.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        public float fieldOfView = 60;
        public float nearClipPlane = 0.3f;

        /// <summary>
        /// Recorded by SetReplacementShader, cleared by ResetReplacementShader.
        /// </summary>
        public Shader replacementShader { get; private set; }

        public float aspect => (float)Screen.width / Screen.height;

        /// <summary>
        /// The enabled camera tagged MainCamera.
        /// </summary>
        public static Camera main => FindObjectsOfType(typeof(Camera)).Cast<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera"));

        public Vector3 ViewportToWorldPoint(Vector3 position)
        {
            float halfHeight = position.z * Mathf.Tan(fieldOfView / 2 * Mathf.Deg2Rad), halfWidth = halfHeight * aspect;
            return transform.position + transform.forward * position.z
                + transform.right * ((position.x * 2 - 1) * halfWidth) + transform.up * ((position.y * 2 - 1) * halfHeight);
        }

        public void SetReplacementShader(Shader shader, string replacementTag) => replacementShader = shader;
        public void ResetReplacementShader() => replacementShader = null;
    }

    public class Light : Behaviour
    {
        public float range = 10;
    }

    public class Shader : Object
    {
        public static Shader Find(string name) => new Shader { name = name };
    }

    public class Material : Object
    {
        public Color color = Color.white;
        public Shader shader;
    }

    public class Renderer : Component
    {
        public Material material { get; set; } = new Material();
    }

    public class Texture : Object
    {
        public int width, height;
    }

    public class Texture2D : Texture
    {
        public Texture2D(int width, int height) { this.width = width; this.height = height; }
    }

    public class Sprite : Object { }

    public class Animator : Behaviour { }

    public struct ParticleCollisionEvent { }

    public class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        public void Play() => isPlaying = true;

        /// <summary>
        /// There is no particle simulation: the collision that the host sent with OnParticleCollision is
        /// the one event.
        /// </summary>
        public int GetCollisionEvents(GameObject go, List<ParticleCollisionEvent> collisionEvents)
        {
            collisionEvents.Clear();
            collisionEvents.Add(new ParticleCollisionEvent());
            return collisionEvents.Count;
        }
    }

    public enum TextAnchor { UpperLeft }

    public class GUIStyleState
    {
        public Color textColor;
    }

    public class GUIStyle
    {
        public TextAnchor alignment;
        public int fontSize;
        public GUIStyleState normal = new GUIStyleState();
    }

    public static class GUI
    {
        public static Color color = Color.white;

        /// <summary>
        /// This frame's draws: a texture or a label's text, with the colour that it had.
        /// </summary>
        public static readonly List<(Rect rect, Texture texture, string text, Color color)> draws = new List<(Rect, Texture, string, Color)>();

        public static void DrawTexture(Rect position, Texture image) => draws.Add((position, image, null, color));
        public static void Label(Rect position, string text, GUIStyle style) => draws.Add((position, null, text, color));
    }

    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;

        public bool isPlaying { get; private set; }

        /// <summary>
        /// Each clip asked for, with the volume of Play or the scale of PlayOneShot.
        /// </summary>
        public List<(AudioClip clip, float volume)> played { get; } = new List<(AudioClip, float)>();

        public void Play()
        {
            isPlaying = true;
            played.Add((clip, volume));
        }

        public void PlayOneShot(AudioClip clip, float volumeScale) => played.Add((clip, volumeScale));
    }
}
