/*
 * After Go, fills a UISprite progress bar over UIManager.videoDuration seconds. When the bar is
 * full it stops, and if forRecording is set it also stops the video recording.
 */
using UnityEngine;

public class VideoProgress : MonoBehaviour {

	public bool forRecording;
	private bool shouldPlay;

	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		if(shouldPlay){
			VideoProgressStart();
		}
	}

	void VideoProgressStart(){

		UISprite tempObject = GetComponent<UISprite>();

		if(tempObject.fillAmount < 1f){
			tempObject.fillAmount += (1/UIManager.videoDuration) * Time.deltaTime;
		}else{
			shouldPlay = false;
			if(forRecording){
				UIManager.Instance.StopVideoRecording();
			}
		}
	}

	void PlayBackStart(){
	
	}

	public void Go(){
		shouldPlay = true;
	}

	/// <summary>
	/// Reset empties the bar, halts filling and shows the second child of the view-video window.
	/// </summary>
	public void Reset(){
		GetComponent<UISprite>().fillAmount = 0;
		shouldPlay = false;
		UIManager.Instance.viewVideoWindow.transform.GetChild(1).gameObject.SetActive(true);
	}
}
