/*
 * Lays out this object's UIGrid each time the object is enabled.
 */
using UnityEngine;

public class TestGridScr : MonoBehaviour {
	
	void OnEnable () 
	{
		UIGrid grid = gameObject.GetComponent<UIGrid>();
		grid.Reposition();
	}
}
