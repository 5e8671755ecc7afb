using UnityEngine;

public class FadeInC : MonoBehaviour
{

    public Texture2D fadeOutTexture;
    public Color ColorNew;
    public float fadeSpeed = 0.3f;        // Speed that the screen fades to and from black.
    public int drawDepth = -1000;          // Texture drawn on top of all other GUI elements.
    public float alpha = 1f;            // The texture's colour's alpha value between 0 and 1.
    public float fadeDir = -1f;
    /// <summary>
    /// At fadeSpeed 0.3 a full fade between 0 and 1 takes about 3.3 s.
    /// </summary>
    void OnGUI()
    {
        // OnGUI runs for several events a frame; the fade steps once, on the repaint.
        if (Event.current.type == EventType.Repaint)
        {
            alpha += fadeDir * fadeSpeed * Time.deltaTime;
        }
        alpha = Mathf.Clamp01(alpha);
        ColorNew.a = alpha;
        GUI.color = ColorNew;
        GUI.depth = drawDepth;                       // Make the black texture render on top (drawn last).
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), fadeOutTexture);  // Draw the black texture over the whole screen.
    }

    public void fadeIn()
    {
        alpha = 1f;
        fadeDir = -1f;
    }

    public void fadeOut()
    {
        // Alpha is not reset here; the fade continues from the current value.
        fadeDir = 1f;
    }
	void Start () {
	
	}

    void OnEnable()
    {
        alpha = 1;
        fadeIn();
    }
}
