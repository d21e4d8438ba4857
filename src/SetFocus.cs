using UnityEngine;

public class SetFocus : MonoBehaviour {

	public UIInput target;

	public void SetFocusToElement(){
		// Gives keyboard focus to the target input.
		target.isSelected = true;
	}
}
