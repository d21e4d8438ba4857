using UnityEngine;

public class Rotate : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Spins on all three axes at 10 degrees per second, independent of frame rate.
		transform.Rotate (Vector3.one * 10 * Time.deltaTime);
	}
}
