using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using SimpleJSON;

public class RequestSender : MonoBehaviour {

	// The shop's app API. Every request is a POST form; every reply is a JSON object whose "status"
	// is "ok", or "error" with a "message".
	const string BASE_URL = "https://shop.example/applink/";
	// all -> products: [{id, collection, name, price, modelPath, previewImage, partsImages: [url], ledAvailable}]
	const string PRODUCTS = "products.php";
	// email, password -> user: {id, first_name, last_name, mail, access_token}
	const string LOGIN = "login.php";
	// email, password, first_name, last_name, subscribe ("1"/"0") -> user, as login
	const string REGISTER = "register.php";
	// user_id, access_token -> configs: [{config_id, product_id, name, config_json, config_image_guid, config_image_sha1, purchased}],
	// videos: [{id, path, date}]
	const string CONFIGS = "configs.php";
	// user_id, access_token, product_id, name, config_json, config_id ("0" = new), purchased ("1"/"0") -> config_id
	const string SAVE_CONFIG = "saveconfig.php";
	// user_id, access_token, config_id -> status only
	const string DELETE_CONFIG = "deleteconfig.php";
	// user_id, access_token, product_id, config_json -> order_number, order_status
	const string BUY = "buy.php";
	// user_id, access_token, config_type, order_number, config_id, product_id, config_json -> config_id
	const string UPDATE_ORDER_CONFIG = "updateorderconfig.php";

	private static RequestSender mInstance;

	public static event Action LoginSuccess;
	public static event Action LoginFailed;
	public static event Action RegisterFailed;

	public static bool loadConfigDataRequest = false;
	public bool allUserDataDone = false;

	// AppRoot.MoveBackPartSomwhereEsle destroys the LED with the model, so a copy of the scene's
	// LED is kept to put a new one in place.
	private GameObject ledCopy;

	public RequestSender() {
		mInstance = this;
	}

	public static RequestSender Instance {
		get { return mInstance; }
	}

	// Kept before anything can destroy the LED (log out and My Account let go of the model).
	void Start() {
		ledCopy = (GameObject)Instantiate(ModelConfig.Instance.led);
		ledCopy.SetActive(false);
	}

	public IEnumerator GetProdList() {
		WWWForm form = new WWWForm();
		form.AddField("all", "1");
		WWW www = new WWW(BASE_URL + PRODUCTS, form);
		yield return www;
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			yield break;
		}

		Dictionary<int, AppRoot.theItem> model_d = new Dictionary<int, AppRoot.theItem>();
		foreach (JSONNode p in reply["products"].AsArray) {
			AppRoot.theItem item = new AppRoot.theItem();
			item.collection = p["collection"].Value;
			item.name = p["name"].Value;
			item.price = p["price"].AsFloat;
			item.modelPath = p["modelPath"].Value;
			item.previewImage = p["previewImage"].Value;
			JSONArray parts = p["partsImages"].AsArray;
			item.partsImages = new string[parts.Count];
			for (int i = 0; i < parts.Count; i++) {
				item.partsImages[i] = parts[i].Value;
			}
			item.ledAvailable = p["ledAvailable"].AsBool;
			model_d[p["id"].AsInt] = item;
		}
		AppRoot.Instance.model_d = model_d;
		allUserDataDone = true;
	}

	public IEnumerator LoginRequest(string email, string password) {
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("password", password);
		WWW www = new WWW(BASE_URL + LOGIN, form);
		yield return www;
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			if (LoginFailed != null) LoginFailed();
			yield break;
		}
		LogIn(reply["user"]);
	}

	public IEnumerator RegiserRequest(string email, string password, string firstName, string lastName, string subscribe) {
		WWWForm form = new WWWForm();
		form.AddField("email", email);
		form.AddField("password", password);
		form.AddField("first_name", firstName);
		form.AddField("last_name", lastName);
		form.AddField("subscribe", subscribe);
		WWW www = new WWW(BASE_URL + REGISTER, form);
		yield return www;
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			if (RegisterFailed != null) RegisterFailed();
			yield break;
		}
		LogIn(reply["user"]);
	}

	// The user of a login or register reply becomes the app's user, and the welcome screen gets
	// their orders and backer greeting, as for a saved user at start.
	void LogIn(JSONNode data) {
		AppRoot.theUser user = new AppRoot.theUser();
		user.id = data["id"].Value;
		user.first_name = data["first_name"].Value;
		user.last_name = data["last_name"].Value;
		user.mail = data["mail"].Value;
		user.access_token = data["access_token"].Value;
		AppRoot.Instance.user = user;
		if (LoginSuccess != null) LoginSuccess();

		// Rows of a user logged in before are let go; the template, child 0, stays.
		UIManager.Instance.ClearList(OwnUtil.FindChild(UIManager.Instance.orderstatusWindow.transform, new string[]{"Models", "Grid"}));
		UIManager.Instance.GetComponent<Order>().callToBackEnd();
		UIManager.Instance.StartCoroutine(UIManager.Instance.getBacker());
		UIManager.Instance.gamestate = "welcomeWindow";
	}

	public IEnumerator LoadModel(int productId, bool showingPalPanel, string configJson = null) {
		UIManager.Instance.SetWaitPanelEnabled();
		yield return null;

		AppRoot.theItem item = AppRoot.Instance.model_d[productId];
		ModelConfig.Instance.currentModel = (GameObject)Instantiate(Resources.Load(item.modelPath) as GameObject);
		// Undo and redo stay with the model they were made on.
		ModelConfig.Instance.changesNew.Clear();
		ModelConfig.Instance.currentOperation = 0;

		if (ModelConfig.Instance.led == null) {
			ModelConfig.Instance.led = (GameObject)Instantiate(ledCopy);
			ModelConfig.Instance.led.SetActive(true);
		}

		AppRoot.Instance.AttachBackPartToModel(productId);
		ModelConfig.Instance.MakeModelAdjusted();
		ModelConfig.Instance.MoveLightToModel();
		if (configJson != null) {
			ApplyConfigJson(configJson);
		} else {
			ModelConfig.Instance.GenerateRandomConfig();
		}
		// The part list's coroutines need the configurator shown first.
		UIManager.Instance.GoToRealConfig(showingPalPanel);
		PartList.Instance.BuildPartList(productId);
		UIManager.Instance.SetWaitPanelDisabled();
	}

	public IEnumerator SaveConfigRequest(bool purchased, string name, ArchiveItem ai) {
		string configJson = MakeConfigJson();
		WWWForm form = new WWWForm();
		form.AddField("user_id", AppRoot.Instance.user.id);
		form.AddField("access_token", AppRoot.Instance.user.access_token);
		form.AddField("product_id", UIManager.Instance.getProductId().ToString());
		form.AddField("name", name);
		form.AddField("config_json", configJson);
		form.AddField("config_id", (ai == null ? 0 : ai.getConfigId()).ToString());
		form.AddField("purchased", purchased ? "1" : "0");
		WWW www = new WWW(BASE_URL + SAVE_CONFIG, form);
		yield return www;
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			UIManager.Instance.DisplayMessage(error, 3f);
			yield break;
		}
		if (ai != null) {
			ai.setConfigJson(configJson);
			ai.setUserIconName(name);
			ai.transform.GetChild(0).GetComponent<UILabel>().text = name;
		}
		UIManager.Instance.DisplayMessage("Saved");
	}

	public IEnumerator LoadConfigDataRequest() {
		if (!loadConfigDataRequest) {
			yield break;
		}
		loadConfigDataRequest = false;

		WWWForm form = new WWWForm();
		form.AddField("user_id", AppRoot.Instance.user.id);
		form.AddField("access_token", AppRoot.Instance.user.access_token);
		WWW www = new WWW(BASE_URL + CONFIGS, form);
		yield return www;
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			yield break;
		}

		Transform grid = ArchiveManager.Instance.grid.transform;
		ArchiveManager.Instance.ClearRows(grid);
		int index = 0;
		foreach (JSONNode c in reply["configs"].AsArray) {
			index++;
			GameObject go = ArchiveManager.Instance.AddRow(grid);
			go.name = "" + index;
			ArchiveItem ai = go.GetComponent<ArchiveItem>();
			ai.setIndex(index);
			ai.setConfigId(c["config_id"].AsInt);
			ai.setProductId(c["product_id"].AsInt);
			ai.setConfigJson(c["config_json"]);
			ai.setConfigImageGuid(c["config_image_guid"]);
			ai.setConfigImageSha1(c["config_image_sha1"]);
			ai.setUserIconName(c["name"]);
			ai.setPurchased(c["purchased"].AsBool);
			go.transform.GetChild(0).GetComponent<UILabel>().text = c["name"];
		}
		ArchiveManager.Instance.grid.Reposition();

		List<AppRoot.theVideo> videos = new List<AppRoot.theVideo>();
		foreach (JSONNode v in reply["videos"].AsArray) {
			AppRoot.theVideo video = new AppRoot.theVideo();
			video.id = v["id"].AsInt;
			video.path = v["path"];
			video.date = DateTime.Parse(v["date"], CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal);
			videos.Add(video);
		}
		AppRoot.Instance.videoList = videos;
		ArchiveManager.Instance.BuildVideodList();
	}

	public IEnumerator DeleteConfig(int configId) {
		WWWForm form = new WWWForm();
		form.AddField("user_id", AppRoot.Instance.user.id);
		form.AddField("access_token", AppRoot.Instance.user.access_token);
		form.AddField("config_id", configId.ToString());
		WWW www = new WWW(BASE_URL + DELETE_CONFIG, form);
		yield return www;
		string error;
		if (OkReply(www, out error) == null) {
			UIManager.Instance.DisplayMessage(error, 3f);
		}
	}

	public IEnumerator BuyRequest() {
		WWWForm form = new WWWForm();
		form.AddField("user_id", AppRoot.Instance.user.id);
		form.AddField("access_token", AppRoot.Instance.user.access_token);
		form.AddField("product_id", UIManager.Instance.getProductId().ToString());
		form.AddField("config_json", MakeConfigJson());
		WWW www = new WWW(BASE_URL + BUY, form);
		yield return www;
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			UIManager.Instance.DisplayMessage(error, 3f);
			yield break;
		}
		UIManager.Instance.DisplayMessage("Order " + reply["order_number"].Value + " placed", 3f);
	}

	// Sends the current look as the design of the order row selected in Order Status.
	public IEnumerator UpdateConfigRequest() {
		OrderStatusManager osm = UIManager.Instance.orderstatusWindow.GetComponent<OrderStatusManager>();
		Transform rows = OwnUtil.FindChild(UIManager.Instance.orderstatusWindow.transform, new string[]{"Models", "Grid"});
		OrderStatusView osv = rows.GetChild(osm.getSelectIndex()).GetComponent<OrderStatusView>();
		string configJson = MakeConfigJson();

		WWWForm form = new WWWForm();
		form.AddField("user_id", AppRoot.Instance.user.id);
		form.AddField("access_token", AppRoot.Instance.user.access_token);
		form.AddField("config_type", osv.getConfigType());
		form.AddField("order_number", osv.getOrder());
		form.AddField("config_id", osv.getConfigId().ToString());
		form.AddField("product_id", osv.getProductId().ToString());
		form.AddField("config_json", configJson);
		WWW www = new WWW(BASE_URL + UPDATE_ORDER_CONFIG, form);
		yield return www;
		// The camera was turned to the buy picture by ShowBuyWindow; the configurator gets it back.
		UIManager.Instance.PrepareCameraForBuy(false);
		string error;
		JSONNode reply = OkReply(www, out error);
		if (reply == null) {
			UIManager.Instance.DisplayMessage(error, 3f);
			yield break;
		}
		osv.setConfigJson(configJson);
		osv.setConfigId(reply["config_id"].AsInt);
		UIManager.Instance.DisplayMessage("Order design updated");
	}

	// The reply of a finished request when its status is "ok"; else null, with the error's text.
	static JSONNode OkReply(WWW www, out string error) {
		JSONNode reply = string.IsNullOrEmpty(www.error) ? JSON.Parse(www.text) : null;
		if (reply != null && reply["status"] == "ok") {
			error = null;
			return reply;
		}
		if (!string.IsNullOrEmpty(www.error)) {
			error = www.error;
		} else if (reply != null && reply["message"] != null) {
			error = reply["message"];
		} else {
			error = "Unexpected reply";
		}
		Debug.LogWarning("ERR: |" + error + "| for url: |" + www.url + "|");
		return null;
	}

	// config_json of the current model: {"materials": [name per child], "colors": [{"r","g","b"} per child],
	// "led": {"r","g","b"}}, children in order.
	string MakeConfigJson() {
		Transform model = ModelConfig.Instance.currentModel.transform;
		JSONArray materials = new JSONArray();
		JSONArray colors = new JSONArray();
		for (int i = 0; i < model.childCount; i++) {
			Material m = ModelConfig.Instance.GetMat(model.GetChild(i));
			materials.Add(m == null ? null : m.name.Replace(" (Instance)", string.Empty));
			colors.Add(ColorToJson(ModelConfig.Instance.GetColor(model.GetChild(i))));
		}
		JSONClass data = new JSONClass();
		data.Add("materials", materials);
		data.Add("colors", colors);
		data.Add("led", ColorToJson(ModelConfig.Instance.led.transform.GetChild(0).GetComponent<Light>().color));
		return data.ToString();
	}

	// Puts a config_json's materials and colours on the current model's children, and its LED colour.
	void ApplyConfigJson(string configJson) {
		JSONNode data = JSON.Parse(configJson);
		Transform model = ModelConfig.Instance.currentModel.transform;
		for (int i = 0; i < model.childCount && i < data["materials"].Count; i++) {
			ModelConfig.Instance.SetMat(model.GetChild(i), data["materials"][i].Value);
			ModelConfig.Instance.SetColor(model.GetChild(i), JsonToColor(data["colors"][i]));
		}
		ModelConfig.Instance.led.transform.GetChild(0).GetComponent<Light>().color = JsonToColor(data["led"]);
	}

	// Numbers are written unquoted, so the colour goes through the parser.
	static JSONNode ColorToJson(Color c) {
		return JSON.Parse(string.Format(CultureInfo.InvariantCulture, "{{\"r\":{0},\"g\":{1},\"b\":{2}}}", c.r, c.g, c.b));
	}

	static Color JsonToColor(JSONNode n) {
		return new Color(n["r"].AsFloat, n["g"].AsFloat, n["b"].AsFloat);
	}
}
