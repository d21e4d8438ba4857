/*
 * Runs an intro slideshow on a SpringPanel. A left swipe moves the panel by one screen width and
 * advances currentSlide, and UpdateCircles highlights the matching indicator dot. Start sizes the
 * grid cells to the screen width and initialises a native Android activity with the user's id. The
 * constructor stores the instance for the static Instance property.
 */
using UnityEngine;
using System.Collections;

public class SliderController : MonoBehaviour {

	public bool shouldPlayVideo = true;

	static SliderController _instance;
	
	public static SliderController Instance {
		get {
			return _instance;
		}
	}

	public string[] names;
	public GameObject targetQuad;

	public string filePath;
	public Transform circles;
	public string activeSprite;
	public string inactiveSprite;

	public Texture2D black;

	private float startPos;
	private int currentSlide;
	private float lastTime;

	private int index;

    public string result = string.Empty;

	public SliderController (){
		_instance = this;
	}

	// Use this for initialization
	void Start () {
		currentSlide = 0;

        UpdateCircles();

		// Cells one screen wide make each slide fill the screen, matching the one-screen step in
		// SpringReposition.
		transform.GetChild(0).GetComponent<UIGrid>().cellWidth = Screen.width;
		transform.GetChild(0).GetComponent<UIGrid>().Reposition();

		AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject theActivity = jc.GetStatic<AndroidJavaObject> ("currentActivity");

		AndroidJavaClass MeldeTixUnityNativeActivityClass = new AndroidJavaClass("app.MiriLia.earcaptureandroid.MeldeTixUnityNativeActivity");
		
		MeldeTixUnityNativeActivityClass.CallStatic("init", theActivity, AppRoot.Instance.user.id );


	}

	void OnDisable(){
	}

	IEnumerator Wait(float duration){
		yield return new WaitForSeconds(duration);
		
		if(index > names.Length-1){
			index = names.Length - 1;
		} else {
			index ++;
		}
		
		SpringReposition(-1);
	}

	// Update is called once per frame
	void Update () {
		foreach(Touch touch in Input.touches){
			if(touch.phase == TouchPhase.Began){
				startPos = touch.position.x;
			}
			if(touch.phase == TouchPhase.Ended){
				// startPos is reused to hold the swipe distance. Only a negative value, meaning a
				// leftward swipe, moves to the next slide.
				startPos = touch.position.x - startPos;
				if(startPos < 0){
					SpringReposition(-1);
				}
					
			}
		}
	}

	void UpdateCircles(){
		for(int i = 0; i < circles.childCount; i ++){
			if(i == currentSlide){
				circles.GetChild(i).GetComponent<UISprite>().spriteName = activeSprite;
			} else {
				circles.GetChild(i).GetComponent<UISprite>().spriteName = inactiveSprite;
			}
		}
	}

	void SpringReposition(int dir){
		// currentSlide is kept within 0 to 4. A dir of -1 advances and shifts the target left by
		// Screen.width, and a dir of +1 goes back. For example, on slide 2 a dir of -1 moves the
		// target one screen left and sets currentSlide to 3.
		if(currentSlide == 0 && dir > 0 || currentSlide == 4 && dir < 0){
			return;
		}
		GetComponent<SpringPanel>().target = new Vector3(GetComponent<SpringPanel>().target.x + Screen.width*dir, 0, 0);
		GetComponent<SpringPanel>().enabled = true;
		currentSlide -= dir;
		Debug.Log("__________Current slide = " + currentSlide);
		UpdateCircles();
		if(currentSlide < names.Length){
		
		}
	}

	public void PlayVideo(){
        Handheld.PlayFullScreenMovie("intro.mp4", Color.black, FullScreenMovieControlMode.CancelOnInput, FullScreenMovieScalingMode.Fill);
    }

	public void StopSlider(){
	}

	IEnumerator Wait(){
		yield return new WaitForSeconds(.5f);
	}
}
