/*
 * After each frame's updates, fits this camera's viewport to the screen box between two world
 * transforms as seen by the source camera. It scales the orthographic size with the box height. If
 * topLeft is inactive, the camera is turned off.
 */
using UnityEngine;

/// <summary>
/// Sample script showing how easy it is to implement a standard viewport.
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
		if (sourceCamera == null)
			sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null)
		{
			if (topLeft.gameObject.activeInHierarchy)
			{
				Vector3 p0 = sourceCamera.WorldToScreenPoint(topLeft.position);
				Vector3 p1 = sourceCamera.WorldToScreenPoint(bottomRight.position);
				// The rect is normalised to the 0..1 range, with y taken from the bottom-right
				// point because screen y grows upward. For example, on a 1000×500 screen, points
				// (100,400) and (300,100) give x 0.1, y 0.2, width 0.2 and height 0.6.
				Rect rect = new Rect(p0.x / Screen.width, p1.y / Screen.height,
					(p1.x - p0.x) / Screen.width,
					(p0.y - p1.y) / Screen.height);

				// fullSize is the size for a full-height viewport, so half the height halves the
				// size, which keeps world units per pixel unchanged.
				float size = fullSize * rect.height;

				if (rect != mCam.rect) mCam.rect = rect;
				if (mCam.orthographicSize != size) mCam.orthographicSize = size;
				mCam.enabled = true;
			}
			else
			{
				mCam.enabled = false;
			}
		}
	}
}
