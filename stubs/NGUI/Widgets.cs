// Small working replacement for NGUI's widgets (a paid Unity asset that no registry serves):
// labels, sprites, a progress bar and buttons that hold what the scripts set. Nothing is drawn.
// Written from the callers in src/, not from NGUI.
using UnityEngine;

/// <summary>
/// The colour, with its alpha, that TweenAlpha and TweenColor move.
/// </summary>
public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UISprite : UIWidget
{
	public string spriteName = "";
}

public class UIProgressBar : MonoBehaviour
{
	public float value;
}

public class UIButton : MonoBehaviour
{
	public Color hover = Color.white;
	public Color pressed = Color.white;
	public Color disabledColor = Color.white;
}

public class UIButtonScale : MonoBehaviour
{
}

public class EventDelegate
{
	public delegate void Callback();
}
