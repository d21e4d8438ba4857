/*
 * Central Unity component that holds app-wide state: the signed-in user, the product dictionary, a
 * video list, terms flags and the back-part object. The constructor publishes itself through the
 * static Instance. Awake keeps the screen on, and Start first clones and places the back part and
 * starts the product list coroutine, then restores the user from userinfo.json in
 * persistentDataPath. SaveUser and LoadUser use the same JSON keys, so a saved file loads back
 * field for field. AttachBackPartToModel and MoveBackPartSomwhereEsle move backGO onto
 * ModelConfig's current model and away from it again.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System;
using System.Linq;
using SimpleJSON;
using UnityEngine.UI;

public class AppRoot : MonoBehaviour {
	
	/// <summary>
	/// Assigned in the constructor, not in Awake, so Instance returns the most recently constructed
	/// AppRoot; it is never reset to null.
	/// </summary>
	private static AppRoot mInstance = null;
	public static Collections collection;
	public bool termsOnLoginAccepted = false;
	public bool termsBeforeBuyAccepted = false;
	public bool termsOnSignUpAccepted = false;
	public GameObject backGO;
	public SocialPluginPhase socPhase = SocialPluginPhase.Else;
	public theUser user;
	
	/// <summary>
	/// Keyed by integer id; listModels returns early with a warning while this is still null.
	/// </summary>
	public Dictionary<int, theItem> model_d;
	
	public string wantToSubscribe = "0";
	public bool canRotateCamera = true;
	
	public List<theVideo> videoList = new List<theVideo>(); 	
	
	public int presetColl = -1;
	
	public enum Collections
	{
		Simplefit  = 0,
		Smartfit  = 1,
		Jewelry = 2,
		Brand = 3,
	}
	
	public enum Colors
	{
		Cyan = 0,
		Yellow= 1,
		Magenta = 2,
		White = 3,
		Black = 4,
	}
	
	public enum SocialPluginPhase
	{
		Authorising = 0,
		Sharing = 1,
		Else = 2,
	}
	
	public struct theVideo
	{
		public int id;
		public string path;
		public DateTime date;
	}
	
	[System.Serializable]
	public struct theUser
	{
		public string   id;
		public string   first_name;
		public string   last_name;
		public string   mail;
		public string 	platform;
	
		public string   social_id;
		public string   tokentype;
		public string   access_token;
		public string   expires_in;	
	}
		
	[System.Serializable]
	public struct theItem
	{
		public string	collection;
		public string 	name;
		public float 	price;
		public string 	modelPath;
		public string 	previewImage;
		public string[]	partsImages;
		public bool		ledAvailable;
		
		/// <summary>
		/// Builds one string and sends it in a single Debug.Log call; a null headStr is skipped and
		/// a null indentStr counts as empty, but partsImages must be non-null because its Length is
		/// read.
		/// </summary>
		public void print(string headStr, string indentStr) {
			
			System.Text.StringBuilder str_sb = new System.Text.StringBuilder();
			if ( headStr != null )
				str_sb.Append( headStr );
			string indent = indentStr == null ? string.Empty : indentStr;
			str_sb.Append ( indent + "Collection: |" +collection + "|\n"  );
			str_sb.Append ( indent + "Collection: |" +collection + "|\n"  );
			str_sb.Append ( indent + "Name: |" + name + "|\n"  );
			str_sb.Append ( indent + "Price: " + price + "\n"  );
			str_sb.Append ( indent + "Model-Path: |" + modelPath + "|\n"  );
			str_sb.Append ( indent + "Preview-Image: |" + previewImage + "|\n"  );
			str_sb.Append ( indent + "partsImages: # = " + partsImages.Length + "\n");
			for (int i = 0; i < partsImages.Length; i++) {
				str_sb.Append ( indent + "    part[" + i + "]: |" + partsImages[i] + "|\n" );
			}
			
			Debug.Log ( str_sb.ToString() );
		}
	}
	
	public AppRoot()
	{
		mInstance = this;
	}
	
	void Awake()
	{
		// Stops the device screen from dimming or sleeping while the app runs.
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		
		Environment.SetEnvironmentVariable ("MONO_REFLECTION_SERIALIZER", "yes");
	}
	// Use this for initialization
	void Start () {
		
		// The product list request starts before LoadUser runs, so it cannot rely on the user read
		// from disk.
		StartPreparation();
		LoadUser();
	}
	
	
	public static AppRoot Instance
	{
		get { return mInstance; }
	}
	
	public void SaveUser()
	{
		// A user whose id is null, empty or "0" is not written, and any existing file stays as it
		// was.
		if (user.id != null && user.id != "0" && string.IsNullOrEmpty(user.id) == false)
		{
			string destination = string.Format("{0}/{1}", Application.persistentDataPath, "userinfo.json");
			if (File.Exists(destination)) File.Delete(destination);
			JSONClass data = new JSONClass();
			// Null fields are left out of the JSON; when LoadUser reads them back, ReadUserField
			// gives null for a null lookup.
			AddUserField(data, "id", user.id);
			AddUserField(data, "first_name", user.first_name);
			AddUserField(data, "last_name", user.last_name);
			AddUserField(data, "mail", user.mail);
			AddUserField(data, "platform", user.platform);
			AddUserField(data, "social_id", user.social_id);
			AddUserField(data, "tokentype", user.tokentype);
			AddUserField(data, "access_token", user.access_token);
			AddUserField(data, "expires_in", user.expires_in);
			File.WriteAllText(destination, data.ToString());
		}
	}
	
	public void LoadUser()
	{
		Debug.LogWarning( "Application.persistentDataPath: |" + Application.persistentDataPath + "|");
		Debug.LogWarning( "Application.streamingAssetsPath: |" + Application.streamingAssetsPath + "|");
		// If the file is missing or empty, or the parse returns null, user keeps whatever value it
		// already had.
		if (File.Exists(string.Format("{0}/{1}", Application.persistentDataPath, "userinfo.json")))
		{
			string content = File.ReadAllText(string.Format("{0}/{1}", Application.persistentDataPath, "userinfo.json"));
			if (content.Length > 0)
			{
				JSONNode data = JSON.Parse(content);
				if (data != null)
				{
					theUser loaded = new theUser();
					loaded.id = ReadUserField(data, "id");
					loaded.first_name = ReadUserField(data, "first_name");
					loaded.last_name = ReadUserField(data, "last_name");
					loaded.mail = ReadUserField(data, "mail");
					loaded.platform = ReadUserField(data, "platform");
					loaded.social_id = ReadUserField(data, "social_id");
					loaded.tokentype = ReadUserField(data, "tokentype");
					loaded.access_token = ReadUserField(data, "access_token");
					loaded.expires_in = ReadUserField(data, "expires_in");
					// The struct is assigned only after every field has been read, so user is
					// replaced as a whole.
					user = loaded;
				}
			}
		}
	}
	
	static void AddUserField(JSONClass data, string key, string value)
	{
		if (value != null) data[key] = value;
	}
	
	static string ReadUserField(JSONNode data, string key)
	{
		JSONNode value = data[key];
		if (value == null) return null;
		return value.Value;
	}
	
	void StartPreparation()
	{
		// The prefab reference is overwritten by its clone. The clone's first child is detached to
		// the scene root, then backGO is pointed to whatever active object is named
		// "OwnFones_Back" and placed at x = 10.
		backGO = (GameObject)Instantiate( backGO );
		backGO.transform.GetChild(0).parent = null;
		backGO = GameObject.Find("OwnFones_Back");
		backGO.transform.localPosition = new Vector3(10.0f, 0.0f, 0.0f);

		// Runs the product list coroutine on this component, so it stops if this object is
		// disabled or destroyed.
		StartCoroutine(RequestSender.Instance.GetProdList());
	}
	
    public void AttachBackPartToModel(int productId)
    {
        if (backGO == null)
        {
            Debug.LogWarning("backGO is null");            
            return;
        }
		
        // Resetting local position to zero and scale to one lines the back part up with the
        // model's origin and scale.
        backGO.transform.parent = ModelConfig.Instance.currentModel.transform;
        backGO.transform.localPosition = Vector3.zero;
        backGO.transform.localScale = Vector3.one;
    }
	
    public void MoveBackPartSomwhereEsle()
    {
        if (backGO != null)
        {
            backGO.transform.parent = null;
            // Parks the detached back part at (100, 100, 100) with unit scale so it can be
            // attached again later.
            backGO.transform.localPosition = new Vector3(100.0f, 100.0f, 100.0f);
            backGO.transform.localScale = Vector3.one;

            Destroy(ModelConfig.Instance.currentModel);
            Destroy(ModelConfig.Instance.led);
            // Index 3 is the main camera's fourth child.
            Camera.main.transform.GetChild(3).gameObject.SetActive(false);  
        }       
    }
	
	public void listModels(string indent) {
		
		if (model_d == null) {
			Debug.LogWarning("FATAL: model_d is null");
			return;
		}
		
		List<int> keyLst = model_d.Keys.ToList();
		// Sorting makes the log order stable: keys {5, 2, 9} print as 2, 5, 9, with one Debug.Log
		// per item.
		keyLst.Sort();
		foreach (int key in keyLst) {

			string outStr = string.Empty;
			theItem outItem = model_d [key];
			outStr += (indent + "name: |" + outItem.name + "|\n");
			outStr += (indent + "collection: |" + outItem.collection + "|\n");
			outStr += (indent + "price: |" + outItem.price + "|\n");
			outStr += (indent + "modelPath: | " + outItem.modelPath + "|\n");
			outStr += (indent + "previewImage: |" + outItem.previewImage + "|\n");
			outStr += (indent + "partsImages:\n" );
			for (int i = 0; i < outItem.partsImages.Length; i++) {
				outStr += ( indent + "    [" + i + "]: |" + outItem.partsImages [i] + "|\n" );
			}
			Debug.Log (outStr);
		}
	}
}
