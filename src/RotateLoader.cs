/*
 * Turns the object by degrees about z on every updateTime-th frame. updateTime must not be zero,
 * since the frame count is taken modulo it.
 */
using UnityEngine;

public class RotateLoader : MonoBehaviour {

	public int updateTime = 3;
	public int degrees = 30;
	
	// Update is called once per frame
	void Update () {
		if ( Time.frameCount % updateTime == 0 ){
			var tempEuler = this.gameObject.transform.eulerAngles;
			tempEuler.z += degrees;
			this.gameObject.transform.eulerAngles = tempEuler;
		}
	}
}
