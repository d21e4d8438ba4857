/*
 * On Awake, applies the Android scale and rotation values to this transform.
 */
using UnityEngine;

public class ResizeObject : MonoBehaviour {

	public Vector3 tForIOS;
	public Vector3 tForAndroid;
	public Vector3 rForIOS;
	public Vector3 rForAndroid;


	void Awake () {

		transform.localScale = tForAndroid;
		transform.eulerAngles = rForAndroid;
	}
}
