/*
 * Stops camera rotation while the slider is dragged; on release it re-enables rotation and records
 * the change through ModelConfig.RememberChange.
 */
using UnityEngine;


public class SliderClick : MonoBehaviour
{
	private void OnDragStart ()
	{
		AppRoot.Instance.canRotateCamera = false;
	}

	private void OnDragEnd ()
	{
		AppRoot.Instance.canRotateCamera = true;
		ModelConfig.Instance.RememberChange ();
		
	}
}
