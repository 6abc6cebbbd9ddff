using UnityEngine;

/// <summary>
/// Attaching this script to a camera object will crop it, using the object referenced in 'bottomRight' as the bottom-right corner.
/// The top-left corner is placed at the position of the object referenced in 'topLeft'.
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
		mCam = GetComponent<Camera>();
		if (sourceCamera == null) sourceCamera = Camera.main;
	}

	void LateUpdate ()
	{
		if (topLeft != null && bottomRight != null) {
			// Only the top-left marker's active state decides whether this camera draws.
			if (topLeft.gameObject.activeInHierarchy) {
				Vector3 tl = sourceCamera.WorldToScreenPoint (topLeft.position);
				Vector3 br = sourceCamera.WorldToScreenPoint (bottomRight.position);
				// Normalised 0..1 viewport: on 800x600, tl (100,500) and br (300,200) give x
				// 0.125, y 0.333, w 0.25, h 0.5.
				Rect rect = new Rect (tl.x / Screen.width, br.y / Screen.height, (br.x - tl.x) / Screen.width, (tl.y - br.y) / Screen.height);

				// Scaling by the cropped height keeps the view in proportion to its share of the
				// screen.
				float sizeY = fullSize * rect.height;

				if (rect != mCam.rect)
					mCam.rect = rect;
				if (mCam.orthographicSize != sizeY)
					mCam.orthographicSize = sizeY;
				mCam.enabled = true;
			} else
				mCam.enabled = false;
		}
	}
}
