/*
 * Tracks which sibling colour button is active. Clicking one clears isActive on every other
 * sibling, which each must carry this component. Disabling it hides the colours and palette and
 * shows the footer.
 */
using UnityEngine;

public class ColorShowHide : MonoBehaviour {

	public bool isActive;

	public GameObject colors;
	public GameObject footer;
	public GameObject panelPalette;

	void OnClick(){
		ChangeOther();
	}

	public void Hide(){
		colors.SetActive(false);
		footer.SetActive(true);
		panelPalette.SetActive(false);
		isActive = false;
	}

	void ChangeOther(){
		for(int i = 0; i < transform.parent.childCount; i ++){
			if(transform != transform.parent.GetChild(i)){
				transform.parent.GetChild(i).GetComponent<ColorShowHide>().isActive = false;
			}
		}
	}

	void OnDisable(){
		Hide();
	}

}
