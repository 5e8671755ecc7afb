// Small working replacement for NGUI's tweens (a paid Unity asset that no registry serves): each
// enabled tweener moves its factor toward its end by deltaTime / duration after its delay, through
// its method's curve, and applies the value; at the end it disables itself and calls the finished
// callbacks. Written from the callers in src/, not from NGUI.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Method
	{
		Linear,
		BounceIn
	}

	public Method method = Method.Linear;
	public float duration = 1f;
	public float delay;

	float factor;
	float direction = 1f;
	float waited;
	List<EventDelegate.Callback> onFinished = new List<EventDelegate.Callback>();

	public void PlayForward()
	{
		Play(1f);
	}

	public void PlayReverse()
	{
		Play(-1f);
	}

	void Play(float newDirection)
	{
		direction = newDirection;
		enabled = true;
	}

	/// <summary>
	/// Back to the start of the current direction, with that value applied.
	/// </summary>
	public void ResetToBeginning()
	{
		factor = direction < 0f ? 1f : 0f;
		waited = 0f;
		Apply(Sample(factor));
	}

	public void AddOnFinished(EventDelegate.Callback callback)
	{
		if (!onFinished.Contains(callback))
			onFinished.Add(callback);
	}

	void Update()
	{
		if (waited < delay)
		{
			waited += Time.deltaTime;
			return;
		}
		factor = Mathf.Clamp01(factor + direction * (duration > 0f ? Time.deltaTime / duration : 1f));
		Apply(Sample(factor));
		if ((direction > 0f && factor >= 1f) || (direction < 0f && factor <= 0f))
		{
			enabled = false;
			foreach (EventDelegate.Callback callback in onFinished.ToArray())
				callback();
		}
	}

	float Sample(float f)
	{
		if (method == Method.BounceIn)
			return 1f - Bounce(1f - f);
		return f;
	}

	static float Bounce(float f)
	{
		if (f < 1f / 2.75f)
			return 7.5625f * f * f;
		if (f < 2f / 2.75f)
			return 7.5625f * (f -= 1.5f / 2.75f) * f + 0.75f;
		if (f < 2.5f / 2.75f)
			return 7.5625f * (f -= 2.25f / 2.75f) * f + 0.9375f;
		return 7.5625f * (f -= 2.625f / 2.75f) * f + 0.984375f;
	}

	protected abstract void Apply(float f);
}

/// <summary>
/// The alpha of the label or sprite on its object.
/// </summary>
public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color.a = Mathf.Lerp(from, to, f);
	}
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void Apply(float f)
	{
		transform.localScale = Vector3.Lerp(from, to, f);
	}
}

/// <summary>
/// The colour of the label or sprite on its object.
/// </summary>
public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void Apply(float f)
	{
		UIWidget widget = GetComponent<UIWidget>();
		if (widget != null)
			widget.color = Color.Lerp(from, to, f);
	}
}

/// <summary>
/// Euler angles, as the local rotation.
/// </summary>
public class TweenRotation : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void Apply(float f)
	{
		transform.localRotation = Quaternion.Euler(Vector3.Lerp(from, to, f));
	}
}

/// <summary>
/// The volume of the AudioSource on its object.
/// </summary>
public class TweenVolume : UITweener
{
	public float from = 1f;
	public float to = 1f;

	protected override void Apply(float f)
	{
		AudioSource source = GetComponent<AudioSource>();
		if (source != null)
			source.volume = Mathf.Lerp(from, to, f);
	}
}
