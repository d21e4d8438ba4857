using UnityEngine;

/// <summary>
/// On the main camera: a one-finger drag turns the camera around the current model.
/// </summary>
public class CameraCustomiseIt : MonoBehaviour
{
	private const float degreesPerPixel = 0.3f;
	
	void Update ()
	{
		if (!AppRoot.Instance.canRotateCamera)
			return;
		
		Touch[] touches = Input.touches;
		if (touches.Length == 1 && touches [0].phase == TouchPhase.Moved) {
			transform.RotateAround (ModelConfig.Instance.currentModel.transform.position, Vector3.up, touches [0].deltaPosition.x * degreesPerPixel);
		}
	}
}
