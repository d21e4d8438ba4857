using UnityEngine;

/// <summary>
/// A message shown on a label for a while; once its time is over the label shows the default text
/// passed to updateMessage.
/// </summary>
public class Toast
{
	private UILabel label;
	private string message;
	private float endTime;
	
	public Toast (GameObject go)
	{
		label = go.GetComponent<UILabel> ();
	}
	
	/// <summary>
	/// A length of 0 keeps the message until clearMessage.
	/// </summary>
	public void displayMessage (string text, float seconds)
	{
		message = text;
		endTime = seconds > 0 ? Time.time + seconds : float.MaxValue;
		label.text = text;
	}
	
	public void clearMessage ()
	{
		message = null;
	}
	
	// Called every frame.
	public void updateMessage (string defaultText)
	{
		if (message != null && Time.time >= endTime) {
			message = null;
		}
		if (message != null) {
			label.text = message;
		} else {
			label.text = defaultText == null ? string.Empty : defaultText;
		}
	}
}
