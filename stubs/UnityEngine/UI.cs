// Stand-in for the Unity engine, not the engine: the UI components, the event system and scenes
// that the scripts use. Scenes have no files: the host lists them (Engine.scenes) and builds them.
using System.Linq;

namespace UnityEngine
{
    public class RectTransform
    {
        public Vector2 sizeDelta;
    }
}

namespace UnityEngine.UI
{
    public class Button : Behaviour
    {
        public bool interactable = true;
    }

    public class Slider : Behaviour
    {
        public float minValue;
        public float maxValue = 1;
        float _value;

        public float value { get => _value; set => _value = Mathf.Clamp(value, minValue, maxValue); }
    }

    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;

        public RectTransform rectTransform { get; } = new RectTransform();

        /// <summary>
        /// The colour that the last CrossFadeColor fades to.
        /// </summary>
        public Color fadingTo { get; private set; }

        public void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha) => fadingTo = targetColor;
    }

    public class Text : Behaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.EventSystems
{
    public class EventSystem : Behaviour
    {
        public GameObject firstSelectedGameObject;

        public GameObject currentSelectedGameObject { get; private set; }

        public void SetSelectedGameObject(GameObject selected) => currentSelectedGameObject = selected;
    }
}

namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        public string name;
        public int buildIndex;
    }

    public static class SceneManager
    {
        internal static Scene active;

        public static Scene GetActiveScene() => active;

        public static void LoadScene(string sceneName) => LoadScene(Engine.scenes.IndexOf(sceneName));

        /// <summary>
        /// Destroys what DontDestroyOnLoad does not keep and restarts timeSinceLevelLoad.
        /// </summary>
        public static void LoadScene(int sceneBuildIndex)
        {
            if (sceneBuildIndex < 0 || sceneBuildIndex >= Engine.scenes.Count)
            {
                Debug.Log("Scene " + sceneBuildIndex + " is not in the build");
                return;
            }
            Engine.Unload();
            active = new Scene { name = Engine.scenes[sceneBuildIndex], buildIndex = sceneBuildIndex };
            Time.levelLoaded = Time.now;
        }
    }
}
