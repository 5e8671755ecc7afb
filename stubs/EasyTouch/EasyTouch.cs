// Small working replacement for EasyTouch (a Unity asset that no registry serves): placed in the
// scene, it turns a mouse drag into a swipe Gesture on the static On_SwipeEnd event. Written from
// the callers in src/, not from EasyTouch.
using UnityEngine;

public class Gesture
{
	public EasyTouch.SwipeType swipe;
	public Vector2 startPosition;
}

public class EasyTouch : MonoBehaviour
{
	public enum SwipeType
	{
		None,
		Left,
		Right,
		Up,
		Down
	}

	public delegate void SwipeEndHandler(Gesture gesture);

	public static event SwipeEndHandler On_SwipeEnd;

	/// <summary>
	/// A drag shorter than this, in pixels, is no swipe.
	/// </summary>
	public float minSwipeLength = 50f;

	Vector3 start;

	/// <summary>
	/// A press records the start; a release past the minimum length gives a swipe along the longer
	/// axis.
	/// </summary>
	void Update()
	{
		if (Input.GetMouseButtonDown(0))
			start = Input.mousePosition;
		if (Input.GetMouseButtonUp(0))
		{
			Vector3 drag = Input.mousePosition - start;
			if (drag.magnitude < minSwipeLength || On_SwipeEnd == null)
				return;
			Gesture gesture = new Gesture();
			gesture.startPosition = start;
			if (Mathf.Abs(drag.x) >= Mathf.Abs(drag.y))
				gesture.swipe = drag.x < 0 ? SwipeType.Left : SwipeType.Right;
			else
				gesture.swipe = drag.y < 0 ? SwipeType.Down : SwipeType.Up;
			On_SwipeEnd(gesture);
		}
	}
}
