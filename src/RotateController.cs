/*
 * Disables AppRoot camera rotation while this object is dragged and enables it again when the drag
 * ends.
 */
using UnityEngine;


public class RotateController : MonoBehaviour
{
	private void OnDragStart ()
	{
		AppRoot.Instance.canRotateCamera = false;
	}

	private void OnDragEnd ()
	{
		AppRoot.Instance.canRotateCamera = true;
	}

}
