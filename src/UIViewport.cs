using UnityEngine;

/// <summary>
/// Attaching this script to any camera turns it into a viewport camera. Notice how the viewport-transform gets switched out for the public variables here.
/// The viewport is defined by two points, top-left and bottom-right.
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
		if (topLeft!= null && bottomRight!=null ) {
			Vector3 topLeftPosition = sourceCamera.WorldToScreenPoint( topLeft.position );
			Vector3 bottomRightPosition = sourceCamera.WorldToScreenPoint( bottomRight.position );
			
			// Converts screen points to a 0..1 viewport rect with origin bottom-left, so y comes
			// from bottomRight. (100,500) and (300,200) on 1000x1000 give x 0.1, y 0.2, w 0.2, h
			// 0.3.
			Rect r = new Rect((topLeftPosition.x/Screen.width), (bottomRightPosition.y/Screen.height), (bottomRightPosition.x-topLeftPosition.x)/Screen.width, (topLeftPosition.y-bottomRightPosition.y)/Screen.height);
			// Height fraction 0.3 with fullSize 1 gives size 0.3.
			float fov = fullSize * r.height;
			
			if (r != mCam.rect) mCam.rect = r;
			if (mCam.orthographicSize != fov) mCam.orthographicSize = fov;			
		}
	}
}
