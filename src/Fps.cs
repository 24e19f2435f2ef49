/*
 * Shows frame time and frames per second in the top-left corner, smoothing the frame time and
 * colouring the text by speed.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Fps : MonoBehaviour
{
    private float deltaTime;

    private Rect rect;
    private GUIStyle style;

    private Color greenColor;
    private Color yellowColor;
    private Color orangeColor;
    private Color redColor;

    private void Start()
    {
        style = new GUIStyle();
        int width = Screen.width, height = Screen.height;
        // The label is 2% of the screen high and the font is 6% of the screen height.
        rect = new Rect(0, 0, width, height * 2 / 100);
        style.alignment = TextAnchor.UpperLeft;
        style.fontSize = height * 6 / 100;

        greenColor = Color.green;
        yellowColor = new Color(0.949F, 1, 0);
        orangeColor = new Color(1, 0.647F, 0);
        redColor = Color.red;
    }

    private void Update()
    {
        // Exponential moving average with weight 0.1: from 0.020 s, a 0.030 s frame gives 0.021 s.
        // Unscaled time keeps the reading independent of Time.timeScale.
        deltaTime += (Time.unscaledDeltaTime - deltaTime) * 0.1f;
    }

    private void OnGUI()
    {
        float msec = deltaTime * 1000.0f;
        float fps = 1.0f / deltaTime;
        string text = string.Format("{0:0.0} ms ({1:0.} fps)", msec, fps);

        // Green at 60 fps or more, yellow from 50, orange from 30, red below that.
        if (fps >= 60)
        {
            style.normal.textColor = greenColor;
        }
        else if (fps >= 50)
        {
            style.normal.textColor = yellowColor;
        }
        else if (fps >= 30)
        {
            style.normal.textColor = orangeColor;
        }
        else
        {
            style.normal.textColor = redColor;
        }

        GUI.Label(rect, text, style);
    }

    public void ResetScene()
    {
        // Reloads the scene named "SampleScene".
        SceneManager.LoadScene("SampleScene");
    }
}
