/*
 * On-screen frame-time readout that persists across scene loads and is toggled with the L key.
 * Update smooths the frame time with a moving average that gives each new frame 10% weight. OnGUI
 * draws it in milliseconds and frames per second at the top left.
 */
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]
public class FPSDisplay: MonoBehaviour
{
	float deltaTime = 0.0f;
	bool showFPS = false;

	void Start()
	{

		DontDestroyOnLoad(gameObject);

	}

	void Update()
	{
		deltaTime += (Time.deltaTime - deltaTime) * 0.1f;


		if (Input.GetKeyDown("l"))
		{
			showFPS = !showFPS;
		}
	}

	void OnGUI()
	{
		if (showFPS == true)
		{
			int w = Screen.width, h = Screen.height;

			GUIStyle style = new GUIStyle();

			Rect rect = new Rect(0, 0, w, h * 2 / 100);
			style.alignment = TextAnchor.UpperLeft;
			// Font height is 4% of the screen height, for example 43 pixels at 1080.
			style.fontSize = h * 2 / 50;
			style.normal.textColor = Color.white;
			float msec = deltaTime * 1000.0f;
			float fps = 1.0f / deltaTime;
			string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);
			GUI.Label(rect, text, style);
		}

	}
}
