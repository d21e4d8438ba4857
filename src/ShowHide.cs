/*
 * Works like a radio group for UI buttons: a click first resets each active button in
 * involvedButtons, hiding its object and giving it the inactive look, then flips this button.
 * Sprites change only when inactiveSprite is set, and buttons marked forArchive also recolour the
 * label on their first child.
 */
using UnityEngine;

/// <summary>
/// Buttons that show and hide objects
/// </summary>
public class ShowHide : MonoBehaviour
{
	public string inactiveSprite;
	public string activeSprite;
	public Transform[] involvedButtons;
	public Transform objToShow;
	public bool isActive;
	public bool forArchive;

	/// <summary>
	/// Resets every active linked button, then toggles this one.
	/// </summary>
	public void OnClick ()
	{
		foreach (Transform t in involvedButtons)
		{
			if (t.gameObject.activeSelf)
				t.GetComponent<ShowHide> ().AffectInvolvedButtons ();
		}
		MakeChangesAtThisButton ();
	}
	
	public void AffectInvolvedButtons ()
	{
		if (objToShow != null)
			objToShow.gameObject.SetActive (false);
		isActive = false;
		if (!string.IsNullOrEmpty (inactiveSprite))
			gameObject.GetComponent<UIButton> ().normalSprite = inactiveSprite;
		// Hue 0 with s = 128/255 ≈ 0.502 and v = 1 gives about (1, 0.498, 0.498).
		if (forArchive && transform.GetChild (0).GetComponent<UILabel> () != null)
			transform.GetChild (0).GetComponent<UILabel> ().color = ModelConfig.ColorFromHSV(0, 128f/255, 255f/255);
	}

	void MakeChangesAtThisButton ()
	{
		if (objToShow != null)
			objToShow.gameObject.SetActive (!isActive);
		isActive = !isActive;
		// Without an inactiveSprite, neither the sprite nor the label colour changes here.
		if (!string.IsNullOrEmpty (inactiveSprite))
			if (isActive) {
				gameObject.GetComponent<UIButton> ().normalSprite = activeSprite;
				if (forArchive && transform.GetChild (0).GetComponent<UILabel> () != null)
					transform.GetChild (0).GetComponent<UILabel> ().color = ModelConfig.ColorFromHSV(0, 0, 100/255.0f);
			}
			else {
				gameObject.GetComponent<UIButton> ().normalSprite = inactiveSprite;
				if (forArchive && transform.GetChild (0).GetComponent<UILabel> () != null)
					transform.GetChild (0).GetComponent<UILabel> ().color = ModelConfig.ColorFromHSV(0, 128f/255, 255f/255);
			}
	}
}
