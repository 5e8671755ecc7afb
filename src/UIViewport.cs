using UnityEngine;

/// <summary>
/// Attaching this script to an object and making the specified 'sourceCamera' a child of this object
/// will result in the clipping of everything drawn by the source camera to be constrained by the
/// boundaries of this object's transform. Since the viewport doesn't rely on scissor tests, you can
/// actually use this to create a 3D-looking window effect useful for many different things, such as
///4-way split screen.
/// </summary>

[ExecuteInEditMode]
[RequireComponent(typeof(Camera))]
[AddComponentMenu("NGUI/UI/Viewport Camera")]
public class UIViewport : MonoBehaviour
{
	public Camera sourceCamera;
	public Transform topLeft;
	public Transform bottomRight;
	public float fullSize = 1f;

	Camera mCam;

	void Start ()
	{
		mCam = camera;
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			Vector3 v0 = sourceCamera.WorldToScreenPoint(topLeft.position);
			Vector3 v1 = sourceCamera.WorldToScreenPoint(bottomRight.position);

			// Viewport rects start at the bottom left, so bottomRight gives the lower y. Example:
			// corners at (100,500) and (300,200) on 800x600 give x 0.125, y 0.333, w 0.25, h 0.5.
			Rect rect = new Rect(v0.x / Screen.width, v1.y / Screen.height,
				(v1.x - v0.x) / Screen.width, (v0.y - v1.y) / Screen.height);

			// Orthographic size follows the viewport height so the content keeps its on-screen
			// scale.
			float facs = fullSize * rect.height;

			// Assign only on change, since this runs every frame.
			if (rect != mCam.rect) { mCam.rect = rect; }
			if (mCam.orthographicSize != facs) { mCam.orthographicSize = facs; }
		}
	}
}
