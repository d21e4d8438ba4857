/*
 * Opens the configured URL in the system handler when the widget is clicked.
 */
using UnityEngine;

public class OpenURLLink : MonoBehaviour {

	public string URL;

	public void OnClick(){
		Debug.Log("------------------" + URL);
		Application.OpenURL(URL);
	}
}
