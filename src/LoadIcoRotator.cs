/*
 * Spins a loading icon in steps. Each step turns it by angle degrees clockwise about z, then waits
 * timing seconds before the next step.
 */
using UnityEngine;
using System.Collections;

public class LoadIcoRotator : MonoBehaviour {

	public float timing = 0.2f;
	public float angle = 30;

	private bool canRotate = true;
	void OnEnable(){
		canRotate = true;
	}

	void OnDisable(){
		StopAllCoroutines();
	}

	void Update () {
		if(canRotate){
			transform.Rotate(0,0, -angle);
			canRotate = false;
			StartCoroutine(Wait());
		}
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds(timing);
		canRotate = true;
	}
}
