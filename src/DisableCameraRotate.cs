/*
 * Blocks camera rotation while the pointer hovers over or drags this widget, and allows it again
 * on hover exit or drag end.
 */
using UnityEngine;

public class DisableCameraRotate : MonoBehaviour {

	void OnHover(bool b){
		AppRoot.Instance.canRotateCamera = !b;
	}

	void OnDrag(){
		AppRoot.Instance.canRotateCamera = false;
	}

	void OnDragEnd(){
		AppRoot.Instance.canRotateCamera = true;
	}
}
