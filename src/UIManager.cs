/*
 * Drives the app's NGUI screens by switching window GameObjects on and off and recording the
 * current screen in the gamestate string, which other methods test before choosing a branch. Login
 * and registration forms hand their input to RequestSender coroutines, and RequestSender's login
 * and register events come back to handlers subscribed while this component is enabled. The ear
 * capture flow alternates between left and right: a finished recording is renamed with an L or R
 * suffix, and the clip can then be uploaded in fixed-size chunks. The file also handles the buy
 * screen's camera setup, the HSV colour sliders for the selected model part, the Android back key,
 * and the logout steps that clear the saved user data.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.IO;

public class UIManager : MonoBehaviour {
	public const string BUNDLE_IDENTIFIER = "app.MiriLia.earcaptureandroid";

	/// <summary>
	/// Set in the constructor rather than in Awake, so Instance returns the most recently
	/// constructed UIManager.
	/// </summary>
	private static UIManager mInstance;

	/// <summary>
	/// Path of the clip that was just recorded; OnRecordingStop moves it to videoPathLeft or
	/// videoPathRight.
	/// </summary>
	public string videoPathNew = string.Empty;
	public string videoPathLeft = string.Empty;
	public string videoPathRight = string.Empty;

	public GameObject mainCam;


	public GameObject startButtons;

	private GameObject regWindow;

	public GameObject myAccontButtons;

	public GameObject mainButtons;
	public GameObject recordButton;
	public GameObject backFromRecBtn;

	public GameObject startStuff;

	public GameObject loginWindow;
	public GameObject welcomeWindow;
	public GameObject helpWindow;
	public GameObject helpCenterWindow;
	public GameObject archiveWindow;
	public GameObject recordWindow;
	public GameObject niceWindow;
	public GameObject viewVideoWindow;
	public GameObject modelsWindow;
	public GameObject collectionsWindow;
	public GameObject compareWindow;
	public GameObject configWindow;
	public GameObject saveWindow;
	public GameObject buyWindow;
	public GameObject orderstatusWindow;
	public GameObject loginThumb;

	public UIInput regEmail;
	public UIInput regPass;
	public UIInput regFName;
	public UIInput regLName;

	public UIInput loginUName;
	public UIInput loginPass;


	public Transform tweenParent;
	public int currentTween;

	public UISprite earSprite;

	public GameObject cameraPlane;
	public GameObject playVideoObj;
	public GameObject helpVideoQuad;
	public GameObject playHelpButton;
	public UILabel whenRecordingTitle;

	public GameObject recordREBtn;

	public UILabel loginError;
	public UILabel registerError;

	public UISprite hueSprite;
	public UISprite saturationSprite;
	public UISprite valueSprite;

	/// <summary>
	/// Slider positions in the range 0..1, read back by RememberColorValue; hue is scaled to
	/// degrees only when a colour is built.
	/// </summary>
	public float hue, saturation, value;

	public GameObject loginPanel;
	public GameObject registerPanel;
	public GameObject loginSlider;

	public UIInput emailInput;

	public RenderTexture renderTexture;

	public GameObject waitPanel;

	public GameObject loginAgreeCheckbox;
	public GameObject regAgreeCheckbox;
	public GameObject buyAgreeCheckbox;

	public GameObject username;
	public GameObject modelgrid;
	Texture2D texture;

	public GameObject androidVideoManager;
	/// <summary>
	/// Set once a clip has been queued for upload and cleared by OnRecordingStop, so each recorded
	/// clip is sent at most once.
	/// </summary>
	private bool lUploaded = false, rUploaded = false;

	private string userName;

	public UIManager() {
		mInstance = this;
	}

	public static float videoDuration = 5f;

	/// <summary>
	/// Chunk size in bytes for UploadVideo; every request carries at most this many bytes of the
	/// file.
	/// </summary>
	static int partSize = 2097152;
	public static UIManager Instance {
		get {
			return mInstance;
		}
	}

	public string fileName = "Video01";

	private bool leftEar = true;

	void Awake() {
		myAccontButtons.SetActive(false);
	}

	void OnEnable() {
		// Each subscription has a matching removal in OnDisable, so a disabled manager no longer
		// reacts to RequestSender events.
		RequestSender.LoginSuccess += HideLoginShowHelp;
		RequestSender.LoginFailed += FailedLogin;
		RequestSender.RegisterFailed +=RegisterError;
	}

	void OnDisable() {
		RequestSender.LoginSuccess -= HideLoginShowHelp;
		RequestSender.LoginFailed -= FailedLogin;
		RequestSender.RegisterFailed -= RegisterError;
	}

	private bool modelUpdate;

	/// <summary>
	/// Screen name tested by Update, ShowBuyWindow, GoToSave, GoToRealConfig and
	/// ModelsToCollections; values written include "Order Status", "My Account", "Compare",
	/// "Register", "Login", "ModelList", "View MiriLia", "Welcome" and "welcomeWindow".
	/// </summary>
	public string gamestate;

	public bool getInUpdate() {
		return modelUpdate;
	}

	public void setInUpdate(bool m) {
		modelUpdate = m;
	}

	/// <summary>
	/// Posts the user id and token to the order endpoint and, if the reply has the expected shape,
	/// greets the user by the fourth field. Example: "a|bc|d|Ann" splits into four words, the
	/// second word "bc" has length 2, so the label reads "Welcome Backer Ann". With "a|1|d|Ann" the
	/// second word has length 1 and nothing is shown.
	/// </summary>
	public IEnumerator getBacker() { 
		if (AppRoot.Instance.user.id!=null){
			WWWForm form = new WWWForm();
			form.AddField ("entity_id", AppRoot.Instance.user.id);
			form.AddField ("access_token", AppRoot.Instance.user.access_token);
			WWW www = new WWW("http://mirilia.example/unity/updateorder.php", form);
			yield return www;
			if (www.error!=null) {
				Debug.Log (www.error);

			} else {
				Debug.Log ("NoErrors");
			}
			string str = www.text;
			if (str!=string.Empty) {
				var separators = new string[] { "|" };
				// RemoveEmptyEntries drops the empty pieces between adjacent separators, which
				// shifts the field positions checked below.
				string [] words = str.Split(separators, StringSplitOptions.RemoveEmptyEntries);

				string testword = words.Length > 1 ? words[1] : string.Empty;
				// A reply with only one word leaves testword empty, so the words.Length < 4 test
				// is what rejects it.
				if(testword.Length==1 || words.Length < 4){
					str=string.Empty;
				}else{
					if(words[3]!=null){
						userName=words[3];
					}

					username.GetComponent <UILabel>().text="Welcome Backer "+userName;
					username.GetComponent<UILabel>().UpdateNGUIText();
				}
			}
		}

	}

	private int productId;
	public void setProductId(int productId){
		this.productId = productId;
	}
	public int getProductId(){
		return productId;
	}

	public GameObject BroadcastGameObject;
	Toast toast;

	/// <summary>
	/// Routes a message to the order status window's own display while that window is open;
	/// otherwise it goes to the toast, but only while this GameObject is active.
	/// </summary>
	public void DisplayMessage(string message, float length) {
		if (this.orderstatusWindow.activeSelf)
		{
			OrderStatusManager osm = this.orderstatusWindow.GetComponent<OrderStatusManager>();
			if (osm == null)
			{
				Debug.LogWarning("orderstatusWindow has no 'OrderStatusManager' component");
				return;
			}
			osm.DisplayMessage(message, length);
		}
		else if (this.gameObject.activeSelf)
		{
			// toast is only created in Start, so messages sent earlier have no toast to go to.
			toast.displayMessage(message, length);
		}
	}

	public void DisplayMessage(string message)
	{
		DisplayMessage(message, 1f);
	}

	static string BROADCAST_MESSAGE_IN_WELCOME = "Here you can\nmake your own pair, or\ncheck what we have in\nstore\n";

	// Use this for initialization
	void Start () {
		orderstatusWindow.SetActive(false);
		toast = new Toast(BroadcastGameObject);
	}

	private static Dictionary<string, int> ct;

	// Update is called once per frame
	void Update () {
		// set message if we are in welcome window
		if (toast != null)
		{
			// Refreshes the broadcast text every frame while a toast exists.
			toast.updateMessage(UIManager.BROADCAST_MESSAGE_IN_WELCOME);
		}

		// Once RequestSender reports that all user data has loaded, the account buttons that Awake
		// hid are shown again.
		if (RequestSender.Instance.allUserDataDone)
			myAccontButtons.SetActive(true);
		// press escape--go to last screen. (our back button on some windows)
		if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape)) {
			// GetKey is true on every frame the key is held, so the matching case runs on each of
			// those frames. Only "Order Status" and "Compare" have a back action, and
			// "welcomeWindow" matches no case.
			switch (gamestate) {
			case "Order Status":
				ArchiveToWelcome();
				gamestate = "Welcome";
				break;

			case "Register":
				break;
			case "Login":
				break;

			case "ModelList":
				break;

			case "Compare":
				CompareToCollections();
				gamestate = "Welcome";
				break;

			default:
				break;
			}
		}
	}

	/// <summary>
	/// Hides the configuration window child that sits fourth from the end, so adding children after
	/// it changes which one is closed. It also clears the menu toggle's isActive flag so the toggle
	/// state matches the hidden child.
	/// </summary>
	void CloseMenu() {
		configWindow.transform.GetChild (configWindow.transform.childCount-4).gameObject.SetActive (false);
		configWindow.transform.GetChild (0).GetChild (2).GetComponent<ShowHide> ().isActive = false;
	}

	public void UnselectAllPartButtons() {
		Instance.configWindow.transform.GetChild (1).gameObject.SetActive (false);

		// The loop starts at index 1, so child 0 of the parts list is never reset.
		for (int i=1; i<configWindow.transform.GetChild(4).GetChild(0).childCount; i++) {
			configWindow.transform.GetChild(4).GetChild(0).GetChild(i).GetComponent<ChoosePart>().SetButtonInactive();
		}
	}

	public void LogOut() {
		Camera.main.gameObject.GetComponent<CameraCustomiseIt>().enabled = false;

		CloseMenu ();
		configWindow.SetActive (false);
		startButtons.SetActive (true);
		archiveWindow.SetActive (false);
		welcomeWindow.SetActive (false);
		modelsWindow.SetActive (false);
		loginWindow.SetActive (true);
		ResetInputValues ();
		// Runs after the windows are switched so the next user starts with the part layout in its
		// default position.
		AppRoot.Instance.MoveBackPartSomwhereEsle ();
		
		// the next user starts with no user and no greeting of this one
		AppRoot.Instance.user = new AppRoot.theUser();
		username.GetComponent<UILabel>().text = "Welcome";
		// delete userinfo
		string strFileName = string.Format("{0}/{1}", Application.persistentDataPath, "userinfo.json");
		// Removing the saved userinfo.json means the logged-out user is not restored on the next
		// launch.
		if (File.Exists(strFileName)) File.Delete(strFileName);
		Resources.UnloadUnusedAssets ();
	}

	/// <summary>
	/// Closes the configurator and returns to the account archive; FromWelcomeToArchive then sets
	/// gamestate to "My Account" and reloads the configuration list.
	/// </summary>
	public void ToArchive() {
		Camera.main.gameObject.GetComponent<CameraCustomiseIt>().enabled = false;
		CloseMenu ();
		configWindow.SetActive (false);
		startButtons.SetActive (true);
		modelsWindow.SetActive (false);
		welcomeWindow.SetActive (true);
		orderstatusWindow.SetActive(false);
		FromWelcomeToArchive ();
		AppRoot.Instance.MoveBackPartSomwhereEsle ();
			
		Resources.UnloadUnusedAssets ();
	}

	public void ToCapture() {
		// Uses the JNI bridge to reach Unity's current Android activity and passes it, with the
		// user id, to the native camera activity's static launchOwnCamera method.
		AndroidJavaClass playerClass = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		AndroidJavaObject activityObject = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
		AndroidJavaClass javaClass = new AndroidJavaClass("app.MiriLia.earcaptureandroid.OwnCameraUnityNativeActivity");
		javaClass.CallStatic("launchOwnCamera", activityObject, AppRoot.Instance.user.id);
	}

	public void backFromScan () {
	
		startButtons.SetActive (true);
		modelsWindow.SetActive (true);
	
		if (Application.platform == RuntimePlatform.IPhonePlayer)
		{
		}
	}

	public void SubscribeSocial() {
		// The "1" or "0" flag is stored on AppRoot for later requests, then the subscription
		// prompt (login window child 7) is closed.
		AppRoot.Instance.wantToSubscribe="1";
		Instance.loginWindow.transform.GetChild (7).gameObject.SetActive (false);
	}

	public void DoNotSubscribeSocial() {
		AppRoot.Instance.wantToSubscribe="0";
		Instance.loginWindow.transform.GetChild (7).gameObject.SetActive (false);
	}

	public void SetWaitPanelEnabled() {
		waitPanel.SetActive (true);
	}

	public void SetWaitPanelDisabled() {
		waitPanel.SetActive (false);
	}

	/// <summary>
	/// In "Order Status" it only switches the camera to the buy preview and sends the configuration
	/// update. Otherwise it opens the buy window and fills in the name and price of the item keyed
	/// by productId, so setProductId must be called before this.
	/// </summary>
	public void ShowBuyWindow() {
		if(gamestate=="Order Status"){
			PrepareCameraForBuy (true);
			StartCoroutine(RequestSender.Instance.UpdateConfigRequest());
		}else{
		buyWindow.SetActive (true);
		configWindow.SetActive (false);
		
		AppRoot.theItem item = AppRoot.Instance.model_d[productId];
		buyWindow.transform.GetChild(0).GetChild(0).GetChild(0).GetComponent <UILabel>().text=item.name;
		buyWindow.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(0).GetComponent <UILabel>().text=item.name;
		buyWindow.transform.GetChild(0).GetChild(1).GetChild(1).GetChild(1).GetComponent <UILabel>().text="$ "+item.price;
		PrepareCameraForBuy (true);
		}
	}

	/// <summary>
	/// With inBuy true, the main camera renders into renderTexture instead of the screen, only
	/// layer 8 is drawn, and the projection is orthographic with size 3. The texture is shown in
	/// the buy window's UITexture. With false, output goes back to the screen, every layer except 5
	/// is drawn, and perspective is restored; orthographicSize is left as it was. Both branches
	/// also set the share text.
	/// </summary>
	public void PrepareCameraForBuy(bool inBuy)
	{
		if (inBuy == true)
		{
			Camera.main.targetTexture = renderTexture;
			buyWindow.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = renderTexture;
			Camera.main.cullingMask = (1 << 8);
			Camera.main.orthographic = true;
			Camera.main.orthographicSize = 3f;
			ModelConfig.Instance.sharetext="I just ordered MiriLia, wireless 3D printed earphones designed just for me!";
		}
		else
		{
			Camera.main.targetTexture = null;
			buyWindow.transform.GetChild(0).GetChild(1).GetChild(0).GetChild(0).GetComponent<UITexture>().mainTexture = null;
			Camera.main.cullingMask = ~(1 << 5);
			Camera.main.orthographic = false;
			ModelConfig.Instance.sharetext="Check out my personally designed MiriLia!";
		}
    }

	public void BackFromBuy() {
		PrepareCameraForBuy (false);
		buyWindow.SetActive (false);
		configWindow.SetActive (true);
		CloseMenu ();
	}

	/// <summary>
	/// Does a linear search of the archive grid for the item whose stored index matches. It returns
	/// null and logs a warning when none matches, for example after the grid has been cleared.
	/// </summary>
	public Transform FindChildByIndex(int index) {

		ArchiveManager am = archiveWindow.GetComponent<ArchiveManager>();
		Transform tmpArchiveGrid = am.grid.transform;
		for(int i = 0; i < tmpArchiveGrid.childCount; i++)
        {
            ArchiveItem arcItem = tmpArchiveGrid.GetChild(i).GetComponent<ArchiveItem>();
			if(arcItem.getIndex() == index)
            {
                return tmpArchiveGrid.GetChild(i);
            }
        }
		Debug.LogWarning("ERR: no child for index = " + index);
		return null;
	}

	/// <summary>
	/// By default the save window shows "Save" with the label "OwnName". In "My Account" with a
	/// selected archive item it shows "Update" and that item's current name. If the lookup fails,
	/// the defaults stay.
	/// </summary>
	public void GoToSave () {
		configWindow.SetActive(false);
		saveWindow.SetActive (true);
		
		string buttonText = "Save";
		string inputLabel = "OwnName";		
		if(gamestate == "My Account") {
			ArchiveManager am = archiveWindow.GetComponent<ArchiveManager>();
			Transform childTransform = FindChildByIndex(am.getSelectIndex());
			if(childTransform == null)
			{
				 Debug.LogWarning("no child");
			}
			else
			{
				ArchiveItem arcItem = childTransform.gameObject.GetComponent<ArchiveItem>();

				buttonText = "Update";
				inputLabel = arcItem.getUserIconName();
			}
		}
		
		saveWindow.transform.GetChild(0).GetChild(0).GetComponent<UILabel>().text = buttonText;
		saveWindow.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = inputLabel;
	
	}

	/// <summary>
	/// If the terms are not yet accepted, no request is sent; the checkbox's scale tween is reset
	/// and replayed so it pulses from the start each time.
	/// </summary>
	public void Buy() {
		if (AppRoot.Instance.termsBeforeBuyAccepted) {
			StartCoroutine (RequestSender.Instance.BuyRequest());
		} else {
			buyAgreeCheckbox.GetComponent<TweenScale> ().ResetToBeginning ();
			buyAgreeCheckbox.GetComponent<TweenScale> ().PlayForward ();
		}
	}

	public void CollectionsToCompare() {
		collectionsWindow.SetActive(false);
		compareWindow.SetActive(true);
		
		gamestate = "Compare";
	}

	public void CompareToCollections() {
		collectionsWindow.SetActive(true);
		compareWindow.SetActive(false);
	}

	/// <summary>
	/// Both branches close the model list and release its entries. An order-status session returns
	/// to the order status window, and any other session returns to collections.
	/// </summary>
	public void ModelsToCollections() {
		if(gamestate == "Order Status")
		{
			modelsWindow.SetActive (false);

			ListManager.Instance.ClearList();
			Resources.UnloadUnusedAssets();
			WelcomeToOrderStatus();
		}
		else
		{
			modelsWindow.SetActive (false);
			collectionsWindow.SetActive (true);

			ListManager.Instance.ClearList();
			Resources.UnloadUnusedAssets();
		}
	}

	public void ArchiveToWelcome() {
		welcomeWindow.SetActive(true);
		orderstatusWindow.SetActive(false);
		// Clicks the archive's ShowHide toggle only when it is inactive, so the panel is left in
		// its active state before the window is hidden.
		if (!archiveWindow.transform.GetChild (1).GetChild (0).GetComponent<ShowHide> ().isActive)
					archiveWindow.transform.GetChild (1).GetChild (0).GetComponent<ShowHide> ().OnClick ();
		
		archiveWindow.SetActive(false);
		// Empties both archive grids; ClearList keeps child 0 of each.
		ClearList(archiveWindow.transform.GetChild(2).GetChild(0));
		ClearList(archiveWindow.transform.GetChild(3).GetChild(0));

		Resources.UnloadUnusedAssets();

	}

	public void PlayHelpVideo() {
	}

	public void OnPlayHelpFinished() {
	}

	public void SetUserEmail() {
		if (AppRoot.Instance.user.platform == "fb") {
		}
		if (AppRoot.Instance.user.platform == "gp") {
		}
	}

	/// <summary>
	/// Toggles between the login and register panels based on whether the login panel is active.
	/// The thumb is anchored left with a +50 pixel offset for login, or right with -50 for
	/// register. The active tab's label is set to white (saturation 0, value 1) and the other tab's
	/// label to the hue-212 colour.
	/// </summary>
	public void SwitchToLoginOrRegister() {

		UIAnchor anchor=loginThumb.GetComponent <UIAnchor>();


		if (!loginPanel.activeSelf) {
			anchor.side=UIAnchor.Side.Left;
			anchor.pixelOffset = new Vector2(50,0);
			loginPanel.SetActive (true);
			registerPanel.SetActive (false);
			loginSlider.transform.GetChild (4).GetComponent<UILabel> ().color = ModelConfig.ColorFromHSV (0, 0, 1, 1);
			loginSlider.transform.GetChild (3).GetComponent<UILabel>().color = ModelConfig.ColorFromHSV (212, 252f / 255f, 248f / 255f, 1);
		} else {
			anchor.side=UIAnchor.Side.Right;
			anchor.pixelOffset = new Vector2(-50,0);
			loginPanel.SetActive (false);
			registerPanel.SetActive (true);
			loginSlider.transform.GetChild (3).GetComponent<UILabel> ().color = ModelConfig.ColorFromHSV (0, 0, 1, 1);
			loginSlider.transform.GetChild (4).GetComponent<UILabel>().color = ModelConfig.ColorFromHSV (212, 252f / 255f, 248f / 255f, 1);
		}
	}
	public void WelcomeToLogin() {
		welcomeWindow.SetActive (false);
		loginPanel.SetActive (true);
	}


	public void FromWelcomeToArchive () {
		gamestate = "My Account";
		Resources.UnloadUnusedAssets ();
		welcomeWindow.SetActive (false);
		archiveWindow.SetActive (true);
		orderstatusWindow.SetActive(false);
		// The static flag is set before the coroutine starts, so the request runs with it already
		// raised.
		RequestSender.loadConfigDataRequest = true;
		StartCoroutine(RequestSender.Instance.LoadConfigDataRequest());
	}
	public void WelcomeToHelpCenter() {
		welcomeWindow.SetActive (false);
		helpCenterWindow.SetActive (true);
		Resources.UnloadUnusedAssets ();
	}
	public void WelcomeToOrderStatus() {
		gamestate = "Order Status";
		welcomeWindow.SetActive (false);
		archiveWindow.SetActive (false);
		orderstatusWindow.SetActive (true);
	}

	public void OrderStatusToCollections() {
		Resources.UnloadUnusedAssets ();
		welcomeWindow.SetActive (false);
		archiveWindow.SetActive (false);
		orderstatusWindow.SetActive (false);
		collectionsWindow.SetActive (true);

		Debug.Log("AppRoot.collection " + AppRoot.collection);

		// Copies the collection stored on AppRoot into the chooser and triggers its click handler,
		// which opens that collection as if the user had picked it.
		collectionsWindow.GetComponent <CollectionChooser> ().collection = AppRoot.collection;
		collectionsWindow.GetComponent <CollectionChooser> ().OnClick ();
		
		setInUpdate (false);
	}

	public void WelcomeToHelp() {
		welcomeWindow.SetActive (false);
		helpWindow.SetActive (true);
		Resources.UnloadUnusedAssets ();
		PlayHelpVideo();
	}

	public void WelcomeToCollections() {
		gamestate = "View MiriLia";
		collectionsWindow.SetActive (true);
		welcomeWindow.SetActive (false);
		Resources.UnloadUnusedAssets ();
	}
	public void HelpToWelcome() {
		welcomeWindow.SetActive (true);
		helpWindow.SetActive (false);
		helpVideoQuad.SetActive (false);
		Resources.UnloadUnusedAssets ();
	}

	public void CollectionsToWelcome() {
		gamestate = "Welcome";
		collectionsWindow.SetActive (false);
		welcomeWindow.SetActive (true);
		Resources.UnloadUnusedAssets ();
	}
	public void HelpCenterToWelcome() {
		helpCenterWindow.SetActive (false);
		welcomeWindow.SetActive (true);
		Resources.UnloadUnusedAssets ();
	}
	public void OrderStatusToWelcome() {
		gamestate = "Welcome";
		welcomeWindow.SetActive (true);
		orderstatusWindow.SetActive (false);
		Resources.UnloadUnusedAssets ();
		setInUpdate (false);
	}
	
	public void ShowLoginWindow() {
		StartCoroutine(ShowLoginWindow1() );
	}
	
	/// <summary>
	/// Stops the intro slider and shows the wait panel for 1.5 seconds. An id of "0", null or empty
	/// counts as logged out and opens the login window. Any other id opens the welcome window, asks
	/// Order to call the back end, and starts the backer greeting request.
	/// </summary>
	public IEnumerator ShowLoginWindow1() {
		startStuff.SetActive (false);
		SliderController.Instance.shouldPlayVideo = false;
		SliderController.Instance.StopSlider ();
		waitPanel.SetActive (true);
		yield return new WaitForSeconds (1.5f);
		waitPanel.SetActive (false);
		if ((AppRoot.Instance.user.id == "0") || string.IsNullOrEmpty(AppRoot.Instance.user.id))
		{
			loginWindow.SetActive (true);
		} else {
			welcomeWindow.SetActive (true);
			this.gameObject.GetComponent<Order>().callToBackEnd();
			StartCoroutine(getBacker());
			gamestate="welcomeWindow";
		}
	}
	
	public void HideLoginWindow() {
		loginWindow.SetActive (false);
		startStuff.SetActive (true);
		SliderController.Instance.shouldPlayVideo = true;
	}
	
	public void ShowWelcomeWindow() {
		// Only a null id counts as logged out here, whereas ShowLoginWindow1 also treats "0" and
		// the empty string that way.
		if (AppRoot.Instance.user.id != null) {	
			welcomeWindow.SetActive (true);
			startStuff.SetActive (false);
		} else {
			ShowLoginWindow();
		}
	}
	
	public void HideWelcomeWindow() {
		welcomeWindow.SetActive (false);
		startStuff.SetActive (true);
	}
	
	/// <summary>
	/// Runs through the RequestSender.LoginSuccess event. It moves from login to the welcome window
	/// and saves the user so the session persists.
	/// </summary>
	public void HideLoginShowHelp() {
		emailInput.gameObject.SetActive (false);
		loginWindow.SetActive (false);
		welcomeWindow.SetActive (true);
		AppRoot.Instance.SaveUser();
	}

	/// <summary>
	/// Starts the two-ear capture with the left ear. The "scanned" labels are set ahead of time,
	/// and the record window is opened through PrepareRecordWindow.
	/// </summary>
	public void GoToRecordLeft() {
		niceWindow.transform.GetChild (1).GetChild (0).GetComponent<UILabel> ().text = "LEFT EAR IS SCANNED";
		niceWindow.transform.GetChild (1).GetChild (1).GetComponent<UILabel> ().text = "GO TO RIGHT EAR";
		
		leftEar = true;
		startButtons.SetActive(false);
		helpVideoQuad.SetActive (false);
		mainButtons.SetActive(true);
		
		PrepareRecordWindow();
	}

	public void StartVideoProgress() {
		recordWindow.transform.GetChild(0).GetChild(0).GetComponent<VideoProgress>().Reset();
		recordWindow.transform.GetChild(0).GetChild(0).GetComponent<VideoProgress>().Go();
	}

	/// <summary>
	/// After the left ear, the window prompts for the right ear. After the right ear, the second
	/// label is cleared because no further ear follows.
	/// </summary>
	public void GoToNiceWindow() {
		recordWindow.SetActive(false);
		niceWindow.SetActive(true);
		if (leftEar == true) {
			niceWindow.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "LEFT EAR IS SCANNED";
			niceWindow.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = "GO TO RIGHT EAR";
		} else {
			niceWindow.transform.GetChild(1).GetChild(0).GetComponent<UILabel>().text = "RIGHT EAR IS SCANNED";
			niceWindow.transform.GetChild(1).GetChild(1).GetComponent<UILabel>().text = string.Empty;
			
		}
	}

	public void VideoPlayBackEnds() {
		viewVideoWindow.transform.GetChild(1).gameObject.SetActive(true);
		viewVideoWindow.transform.GetChild(2).GetComponent<VideoProgress>().Reset();
	
	}

	

	private void ChangeLabelsOnGoToRecording() {
		if (leftEar) {
			whenRecordingTitle.text = "Record your left ear";
		}else{
			whenRecordingTitle.text = "Record your right ear";
		}
	}

	/// <summary>
	/// Opens the configurator and sets up its footer: the Save button is hidden and the back
	/// button's label starts as "Buy". In "Order Status" the Buy button is hidden and the back
	/// label becomes "Customize" when the selected order has no saved configuration JSON, or
	/// "Update" when it does. In "My Account" the Buy button is relabelled "Update", and otherwise
	/// it is labelled "Save". The method then enables camera rotation and the camera's fourth
	/// child.
	/// </summary>
	public void GoToRealConfig (bool showingPalPanel = true) {
		startButtons.SetActive(false);
		configWindow.SetActive(true);
		
		Transform footer = configWindow.transform.Find ("Footer");
		Transform TBack=footer.GetChild(0);
		Transform FSave=footer.GetChild(1);
		Transform FBuy=footer.GetChild(2);

		GameObject saveButton = FSave.gameObject;
		GameObject buyButton = FBuy.gameObject;
		
		UILabel lBack = TBack.GetChild (0).gameObject.GetComponent <UILabel>();
		UILabel lBuy = FBuy.GetChild (0).gameObject.GetComponent <UILabel>();
		


		saveButton.SetActive (false);
		lBack.text = "Buy";
		if(gamestate=="Order Status"){
			buyButton.SetActive (false);

			Transform models = OwnUtil.FindChild(Instance.orderstatusWindow.transform, new string[]{"Models", "Grid"});
			OrderStatusManager osm = orderstatusWindow.GetComponent<OrderStatusManager>();
			// The selected order is looked up by its position under Models/Grid, so that grid's
			// order must match the manager's selection index.
			GameObject os = models.GetChild(osm.getSelectIndex()).gameObject;
			OrderStatusView osv = os.GetComponent<OrderStatusView>();
			lBack.text = osv.getConfigJson() == null ? "Customize" : "Update";
		}else if(gamestate=="My Account"){
			buyButton.SetActive(true);

			lBuy.text = "Update";
		}else{
			buyButton.SetActive (true);
		lBuy.text = "Save";
		}
		
		if (showingPalPanel)
		{
			ModelConfig.Instance.paletteManager.ShowPalPanel();
		}
		Camera.main.GetComponent <CameraCustomiseIt>().enabled=true;
		AppRoot.Instance.canRotateCamera=true;
		
		Camera.main.transform.GetChild(3).gameObject.SetActive(true);

		
		Resources.UnloadUnusedAssets ();
	}
	
	public void BackToModelChoose() {
		startButtons.SetActive(true);
		configWindow.SetActive(false);
		Camera.main.GetComponent <CameraCustomiseIt>().enabled=false;
		
		AppRoot.Instance.MoveBackPartSomwhereEsle ();
		Camera.main.transform.GetChild(3).gameObject.SetActive(false);
	}

	public void FailedLogin() {
		loginError.text = "Login failed. There are no user with such password";
	}

	public void RegisterError() {
		registerError.text = "Oops, something has gone wrong";
	}
	
	/// <summary>
	/// Disabling the BoxCollider stops the button from receiving clicks while keeping it visible.
	/// </summary>
	public void SetButtonEnabled(GameObject go, bool e) {
		go.GetComponent<BoxCollider>().enabled = e;
	}

	public void RegisterWithSubscription() {
		// The final argument is the subscription flag, "1" here and "0" in
		// RegisterWithoutSubscription. Login window child 6, the dialog that Register opened, is
		// then closed.
		StartCoroutine(RequestSender.Instance.RegiserRequest(regEmail.value, regPass.value, regFName.value, regLName.value, "1"));
		loginWindow.transform.GetChild(6).gameObject.SetActive (false);
		Debug.Log ("Prams _ " + regEmail.value + "\n" + regFName.value + "\n" + regLName.value);
	}

	public void RegisterWithoutSubscription() {
		StartCoroutine(RequestSender.Instance.RegiserRequest(regEmail.value, regPass.value, regFName.value, regLName.value, "0"));
		loginWindow.transform.GetChild(6).gameObject.SetActive (false);
		Debug.Log ("Prams _ " + regEmail.value + "\n" + regFName.value + "\n" + regLName.value);
	}

	/// <summary>
	/// Registration happens in two steps. This method checks the email format and the terms box and
	/// then opens the subscription dialog, and the request itself is only sent from
	/// RegisterWithSubscription or RegisterWithoutSubscription. An invalid email shows the generic
	/// register error.
	/// </summary>
	public void Register() {
		Debug.Log ("REG");
		registerError.text = string.Empty;
		RegexUtilities util = new RegexUtilities();
		if(util.IsValidEmail(regEmail.value)) {
			Debug.Log ("email is good");
			if (AppRoot.Instance.termsOnSignUpAccepted) {
				Debug.Log ("terms OnSign Up Accepted good");
				loginWindow.transform.GetChild (6).gameObject.SetActive (true);// show reg dialog
				Debug.Log ("RequestSender");
			} else {
				regAgreeCheckbox.GetComponent<TweenScale>().ResetToBeginning();
				regAgreeCheckbox.GetComponent<TweenScale>().PlayForward();
			}
		} else {
			RegisterError();
		}
		// gamestate becomes "Register" whether or not validation passed.
		gamestate = "Register";
	}

	public void Login() {
		loginError.text = string.Empty;
		if (AppRoot.Instance.termsOnLoginAccepted) {
			StartCoroutine(RequestSender.Instance.LoginRequest(loginUName.value, loginPass.value));
		} else {
			loginAgreeCheckbox.GetComponent<TweenScale>().ResetToBeginning();
			loginAgreeCheckbox.GetComponent<TweenScale>().PlayForward();
		}
		gamestate = "Login";
	}

	/// <summary>
	/// Reads the whole file and posts it in chunks of partSize bytes, waiting for each request to
	/// finish before the next. Each part is marked "middle" except the final one, which is marked
	/// "last". Example: a 5,000,000-byte file is sent as 2,097,152 and 2,097,152 bytes (middle),
	/// then 805,696 bytes (last). An empty file sends nothing. A request error is only logged, and
	/// the remaining chunks are still sent.
	/// </summary>
	IEnumerator UploadVideo(string vPath, string vName) {
		int bytesLeft = 0;
		int counter = 0;
		byte[] localFile = File.ReadAllBytes(vPath);
		
		// Takes the text after the last dot, so "clipL.mp4" gives "mp4".
		string fileExt = vPath.Substring(vPath.LastIndexOf(".") + 1, vPath.Length - vPath.LastIndexOf(".") - 1);
		Debug.Log(fileExt);
		
		if (localFile.Length==0) {
		} else {
			bytesLeft = localFile.Length;
			Debug.Log("Total bytes = " + bytesLeft);
			
			while (bytesLeft > 0) {
				
				string frameMarker = string.Empty;
				Debug.Log("Pass " + counter);
				WWWForm form = new WWWForm();
				byte[] tmpBytes = new byte[partSize];
				if (bytesLeft <= partSize) {
					// The final chunk is sized to the bytes that remain, so it carries no zero
					// padding.
					tmpBytes = new byte[localFile.Length - counter * partSize];
					Array.Copy(localFile, counter * partSize, tmpBytes, 0, localFile.Length - counter * partSize);
					
					frameMarker = "last";
				} else {
					Array.Copy(localFile, counter * partSize, tmpBytes, 0, partSize);
					
					frameMarker = "middle";
				}

				form.AddField("filename", vName);
				form.AddField("fileext", fileExt);
				form.AddField("userid", AppRoot.Instance.user.id);
				form.AddField("access_token", AppRoot.Instance.user.access_token);
				form.AddField("frame", frameMarker);
				
				form.AddBinaryData("shotFile", tmpBytes);
				WWW w = new WWW("http://mirilia.example/applink/savevideo.php", form);
				yield return w;
				if (w.error != null) {
					Debug.Log(w.error);
				}
				else {
					Debug.Log("NoErrors");
				}
				
				// This can go below zero after the last chunk, which ends the loop.
				bytesLeft -= partSize;
				counter++;
			}
		}
	}

	public void StartCaptureRear() {
		if (androidVideoManager != null) {
		}
	}

	public void StartCaptureFront() {
	}

	/// <summary>
	/// Builds the upload name from the ear letter, the current time as a Windows file time, the
	/// login platform and the user id. The flag for the current ear is set right away, so repeated
	/// calls before the next recording do not upload the same clip again.
	/// </summary>
	public void StartVideoUploading() {
		if (AppRoot.Instance.user.id!=null) {
		string newVideoName = System.DateTime.Now.ToFileTime().ToString();
		
		if (!leftEar) {
			if (!rUploaded) {
				fileName = "R" + newVideoName + AppRoot.Instance.user.platform + AppRoot.Instance.user.id;
                
				StartCoroutine(UploadVideo(videoPathRight, fileName));
				rUploaded = true;
			}
		} else {
			if (!lUploaded) {
				fileName = "L" + newVideoName + AppRoot.Instance.user.platform + AppRoot.Instance.user.id;
                
				StartCoroutine(UploadVideo(videoPathLeft, fileName));
				lUploaded = true;
			}
            
		}
		}
	}
	
	public void StopCapture() {
	}

	/// <summary>
	/// Shared entry to the record screen for the first ear, the second ear, going back from the
	/// confirmation window and retrying. It resets the progress bar and sets the title from
	/// leftEar.
	/// </summary>
	private void PrepareRecordWindow() {
		recordWindow.SetActive(true);
		recordWindow.transform.GetChild(0).GetChild(0).GetComponent<VideoProgress>().Reset();
		StartCaptureRear();
		ChangeLabelsOnGoToRecording();
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Ends the capture flow by returning to collections and starting the product list request,
	/// which syncs order status for the current user.
	/// </summary>
	public void EndRecordingPartOfUI() {

		mainButtons.SetActive(false);
		archiveWindow.SetActive(false);

		startButtons.SetActive(true);

		helpWindow.SetActive(false);
		
		collectionsWindow.SetActive (true);
		
		// set collection layout
		collectionsWindow.SetActive(true);
		// sync our order status with current user
		StartCoroutine(RequestSender.Instance.GetProdList());

		Resources.UnloadUnusedAssets();
	}
	
	/// <summary>
	/// Locks the record and back buttons while recording; OnRecordingStop unlocks them.
	/// </summary>
	public void StartVideoRecording() {
		SetButtonEnabled(recordButton, false);
		SetButtonEnabled(backFromRecBtn, false);
		StartVideoProgress();
	}

	public void BackFromRecord() {

		if (leftEar) {
			BackFromRecordLeft();
		} else {
			BackFromRecordRight();
		}
		Resources.UnloadUnusedAssets();
	}

	public void BackFromRecordLeft() {
		startButtons.SetActive(true);
		mainButtons.SetActive(false);
		archiveWindow.SetActive(false);
		playHelpButton.SetActive(true);
	}

	/// <summary>
	/// Going back from the right ear reopens the confirmation window and sets leftEar back to true,
	/// so the next recording is treated as the left ear again.
	/// </summary>
	public void BackFromRecordRight() {
		niceWindow.SetActive(true);
		recordWindow.SetActive(false);
		leftEar = true;
	}

	public void StopVideoRecording() {
		OnRecordingStop();
	}

	public void BackFromNice() {
		niceWindow.SetActive(false);
		PrepareRecordWindow();
	}

	public void GoToCheckVideo() {
		niceWindow.SetActive(false);
		viewVideoWindow.SetActive(true);
		viewVideoWindow.transform.GetChild(2).GetComponent<VideoProgress>().Reset();
		
	}

	/// <summary>
	/// Uploads the clip for the current ear, then either moves on to the right ear or, once both
	/// ears are done, finishes the capture UI. VideoIsFine follows the same order after playback
	/// review.
	/// </summary>
	public void DoNotCheckVideoGoNext() {
		StartVideoUploading();	
		niceWindow.SetActive(false);
		if (leftEar) {
			leftEar = false;
			PrepareRecordWindow();
		} else {
			EndRecordingPartOfUI();
		}
	}

	public void BackFromViewVideo() {
		viewVideoWindow.transform.GetChild(2).GetComponent<VideoProgress>().Reset();
		playVideoObj.SetActive(false);
		viewVideoWindow.SetActive(false);
		niceWindow.SetActive(true);
		Resources.UnloadUnusedAssets();
	}
	
	public void RetryRecording() {
		playVideoObj.SetActive (false);
		viewVideoWindow.SetActive (false);
		PrepareRecordWindow ();
	}

	public void VideoIsFine() {
		viewVideoWindow.transform.GetChild(2).GetComponent<VideoProgress>().Reset();
		StartVideoUploading();
		playVideoObj.SetActive(false);
		viewVideoWindow.SetActive(false);
		if (leftEar) {
			leftEar = false;
			PrepareRecordWindow();
		} else {
			EndRecordingPartOfUI();
		}
		Resources.UnloadUnusedAssets();
	}

	/// <summary>
	/// Renames the new clip by inserting the ear letter before its extension; for example
	/// "/d/clip.mp4" becomes "/d/clipL.mp4". videoPathNew must contain a dot, because LastIndexOf
	/// returns -1 otherwise and Insert then throws.
	/// </summary>
	public void OnRecordingStop() {

	
		if (leftEar) {
			videoPathLeft = videoPathNew.Insert(videoPathNew.LastIndexOf("."), "L");
			// File.Move throws if the destination already exists, so an earlier clip for the same
			// ear is deleted first.
			if(File.Exists(videoPathLeft)) File.Delete(videoPathLeft);
			File.Move(videoPathNew, videoPathLeft);
			Debug.Log(videoPathLeft);
			GoToNiceWindow();
			// Clearing the flag allows this new clip to be uploaded even if an earlier clip for
			// the same ear was already sent.
			lUploaded = false;
			
		} else {
			videoPathRight = videoPathNew.Insert(videoPathNew.LastIndexOf("."), "R");
			if(File.Exists(videoPathRight)) File.Delete(videoPathRight);
			File.Move(videoPathNew, videoPathRight);
			Debug.Log(videoPathRight);
			GoToNiceWindow();
			rUploaded = false;
		}

		SetButtonEnabled(recordButton, true);

		SetButtonEnabled(backFromRecBtn, true);
	}

	public void LoadModelList(AppRoot.Collections collection) {
		collectionsWindow.SetActive(false);
		modelsWindow.SetActive(true);
		ListManager.Instance.BuildList(collection);
		gamestate = "ModelList";
	}

	public void HueChange() {
		RememberColorValue();
		// Tints the saturation slider with the fully saturated colour of the current hue. A slider
		// value of 0.5 gives 180 - 1/360 degrees.
		saturationSprite.color = ModelConfig.ColorFromHSV((hue) * 360 - 1f / 360, 1, 1, 1);
		ChangePartColor();
	}

	public void SaturationChange() {
		RememberColorValue();
		ChangePartColor();
	}

	public void ValueChange() {
		RememberColorValue();
		ChangePartColor();
	}

	/// <summary>
	/// Builds the part colour from all three stored slider values and applies it to the selected
	/// part's material; nothing happens when no part is selected.
	/// </summary>
	public void ChangePartColor() {
		if (ModelConfig.Instance.selectedPart != null) {
			ModelConfig.Instance.selectedPart.GetComponent<MeshRenderer>().material.color = ModelConfig.ColorFromHSV((hue) * 360 - 1f / 360, saturation, value, 1f);//RGB
		}
	}

	void RememberColorValue() {
		saturation = saturationSprite.transform.GetComponent<UISlider>().value;
		hue = hueSprite.transform.GetComponent<UISlider>().value;
		value = valueSprite.transform.GetComponent<UISlider>().value;
	}

	/// <summary>
	/// Does the reverse of the slider mapping: the hue returned by ColorToHSV is divided by 360 for
	/// the hue slider, and saturation and value are used as they are.
	/// </summary>
	public void SetColorSlidersPosition(Color color) {
		Vector3 hsv = new Vector3();
		ModelConfig.ColorToHSV(color, out hsv.x, out hsv.y, out hsv.z);
		saturationSprite.color = ModelConfig.ColorFromHSV(hsv.x - 1f / 360, 1, 1, 1);
		hueSprite.transform.GetComponent<UISlider>().value = hsv.x / 360f;
		saturationSprite.transform.GetComponent<UISlider>().value = hsv.y;
		valueSprite.transform.GetComponent<UISlider>().value = hsv.z;
	}

	/// <summary>
	/// Restores each field's placeholder text and clears its value, so the next user sees empty
	/// login and register forms.
	/// </summary>
	void ResetInputValues() {
		loginUName.label.text = "Email address";
		loginUName.value=string.Empty;
		loginPass.label.text = "Password";
		loginPass.value = string.Empty;
		regEmail.label.text = "Email address";
		regEmail.value = string.Empty;
		regPass.label.text = "Type a password";
		regPass.value = string.Empty;
		regFName.label.text = "First name";
		regFName.value = string.Empty;
		regLName.label.text = "Last name";
		regLName.value = string.Empty;
	}

	/// <summary>
	/// Starts at index 1, so the first child of the grid is kept and all later children are
	/// destroyed.
	/// </summary>
	public void ClearList(Transform grid) {
		for (int i=1; i<grid.childCount; i++) {
			Destroy(grid.GetChild(i).gameObject);
		}
	}
}
