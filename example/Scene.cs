// The app's scene, built in code: the objects the scripts look up, with their components, fields,
// names and child order as the scripts read them. Art is blank: plain objects, materials by name.
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using ZenDeskLib;

/// <summary>
/// Scripts and command paths find objects by name and child index, so renaming or reordering
/// children here changes what they reach.
/// </summary>
public static class Scene
{
	// Help desk agent of the server's seed (stubs/server/seed/helpdesk.json).
	public const string HelpDeskAdmin = "agent@shop.example/token:hd7Kq2mXv9Rz4pLw";

	// Forgets any scene built before (its scripts get OnDisable first), then builds the app's scene;
	// its scripts get Awake/OnEnable at the end, Start in the first frame.
	public static void Build()
	{
		foreach (GameObject old in EngineHost.Roots) {
			// Deactivating first makes the old scripts get OnDisable while the host still holds
			// them.
			old.SetActive(false);
		}
		EngineHost.Reset();
		// Static fields outlive a scene, so this one is cleared for a rebuilt scene to start like
		// the first.
		RequestSender.loadConfigDataRequest = false;

		EngineHost.BeginScene();

		GameObject cam = Obj("Main Camera", null);
		cam.transform.localPosition = new Vector3(0, 0, -10);
		cam.AddComponent<Camera>();
		cam.AddComponent<CameraCustomiseIt>().enabled = false;
		Obj("Lamp", cam);
		Obj("Fill", cam);
		Obj("Backdrop", cam);
		Obj("Stage", cam, false);

		GameObject previewCam = Obj("PreviewCam", null);
		previewCam.AddComponent<Camera>();
		UIViewport viewport = previewCam.AddComponent<UIViewport>();
		viewport.topLeft = Obj("TopLeft", previewCam).transform;
		viewport.topLeft.localPosition = new Vector3(-1, 1, 0);
		viewport.bottomRight = Obj("BottomRight", previewCam).transform;
		viewport.bottomRight.localPosition = new Vector3(1, -1, 0);

		GameObject led = Obj("LED", null);
		// Starts black, the same colour as the "Off" button in the LED panel.
		Obj("Light", led).AddComponent<Light>().color = Color.black;

		// Templates: cloned by the scripts, never shown themselves.
		GameObject prefabs = Obj("Prefabs", null, false);
		GameObject backPart = Obj("BackPart", prefabs, false);
		Obj("OwnFones_Back", backPart).AddComponent<MeshRenderer>().sharedMaterial = new Material("Silicone");
		GameObject swatch = Obj("Swatch", prefabs);
		swatch.AddComponent<UISprite>().spriteName = "swatch";
		swatch.AddComponent<ChooseColor>();

		GameObject appRoot = Obj("AppRoot", null);
		appRoot.AddComponent<AppRoot>().backGO = backPart;
		appRoot.AddComponent<RequestSender>();

		Obj("PartImages", null).AddComponent<MakeHardCodeModel>();

		GameObject plane = Obj("CameraPlane", null);
		ResizeObject resize = plane.AddComponent<ResizeObject>();
		resize.tForAndroid = Vector3.one;
		resize.rForAndroid = new Vector3(0, 0, 270);

		GameObject ui = Obj("UI", null);
		ui.AddComponent<UIRoot>().activeHeight = 1280;
		UIManager m = ui.AddComponent<UIManager>();
		Order order = ui.AddComponent<Order>();
		OrderStatusBackend backend = ui.AddComponent<OrderStatusBackend>();
		// The order script talks to the backend on the same object.
		order.backEnd = backend;
		ui.AddComponent<GUIHack>().customStyle = new GUIStyle();
		m.mainCam = cam;
		m.cameraPlane = plane;
		m.renderTexture = new RenderTexture(512, 512, 16);
		// The file PhoneCamera writes a take to.
		m.videoPathNew = Path.Combine(Application.persistentDataPath, "take.mp4");
		m.startButtons = Obj("TopBar", ui);
		Label("Title", m.startButtons, "Shop");

		// Intro slides.
		m.startStuff = Obj("Intro", ui);
		GameObject slides = Obj("Slides", m.startStuff);
		SliderController slider = slides.AddComponent<SliderController>();
		slides.AddComponent<SpringPanel>();
		GameObject slideGrid = Obj("Grid", slides);
		slideGrid.AddComponent<UIGrid>();
		// One texture per name under Grid, in the same order. The five dots below match these five
		// names.
		slider.names = new string[] { "design", "collections", "colours", "scan", "order" };
		foreach (string n in slider.names) {
			Obj(n, slideGrid).AddComponent<UITexture>();
		}
		slider.activeSprite = "dot_on";
		slider.inactiveSprite = "dot_off";
		GameObject dots = Obj("Dots", m.startStuff);
		for (int i = 1; i <= 5; i++) {
			Sprite("" + i, dots, "dot_off");
		}
		slider.circles = dots.transform;
		// A percent of 85 places the hint near the bottom.
		Label("Hint", m.startStuff, "Swipe to see more, tap to start").gameObject.AddComponent<PlaceWidget>().percent = 85;
		Obj("Logo", m.startStuff).AddComponent<Rotate>();

		// Login and register; children 6 and 7 are the dialogs the code shows by index.
		m.loginWindow = Obj("Login", ui, false);
		m.loginSlider = Obj("Slider", m.loginWindow);
		Sprite("Bar", m.loginSlider, null);
		m.loginThumb = Sprite("Thumb", m.loginSlider, null).gameObject;
		m.loginThumb.AddComponent<UIAnchor>();
		Sprite("Divider", m.loginSlider, null);
		Label("LogIn", m.loginSlider, "LOG IN");
		Label("SignUp", m.loginSlider, "SIGN UP");
		m.loginPanel = Obj("Form", m.loginWindow);
		m.loginUName = TextInput("Email", m.loginPanel, "Email address");
		m.loginPass = TextInput("Password", m.loginPanel, "Password");
		m.loginAgreeCheckbox = CheckBox("Terms", m.loginPanel, CheckBoxScr.TypeOfTerms.OnLogin);
		m.loginError = Label("Error", m.loginPanel, "");
		m.loginPanel.AddComponent<SetFocus>().target = m.loginUName;
		// Login's children are Slider, Form, Register, Mail, TermsLink, Title, Subscribe and
		// SocialSubscribe, so the last two are 6 and 7. Adding a child before them moves those
		// indexes.
		m.registerPanel = Obj("Register", m.loginWindow, false);
		m.regEmail = TextInput("Email", m.registerPanel, "Email address");
		m.regPass = TextInput("Password", m.registerPanel, "Type a password");
		m.regFName = TextInput("FirstName", m.registerPanel, "First name");
		m.regLName = TextInput("LastName", m.registerPanel, "Last name");
		m.regAgreeCheckbox = CheckBox("Terms", m.registerPanel, CheckBoxScr.TypeOfTerms.OnSignUp);
		m.registerError = Label("Error", m.registerPanel, "");
		m.emailInput = TextInput("Mail", m.loginWindow, "Your email");
		Label("TermsLink", m.loginWindow, "Read the terms").gameObject.AddComponent<OpenURLLink>().URL = "https://shop.example/terms";
		Label("Title", m.loginWindow, "Log in or sign up");
		Label("Subscribe", m.loginWindow, "Get news from us?").gameObject.SetActive(false);
		Label("SocialSubscribe", m.loginWindow, "Follow our news?").gameObject.SetActive(false);

		m.welcomeWindow = Obj("Welcome", ui, false);
		m.username = Label("Greeting", m.welcomeWindow, "Welcome").gameObject;
		m.myAccontButtons = Label("MyAccount", m.welcomeWindow, "My Account").gameObject;

		// Ear-scan help and the FAQ.
		m.helpWindow = Obj("Help", ui, false);
		Label("Title", m.helpWindow, "How to scan your ears");
		m.helpVideoQuad = Obj("Video", m.helpWindow);
		m.playHelpButton = Label("Play", m.helpWindow, "Play").gameObject;
		GameObject faq = Sprite("FAQ", m.helpWindow, null).gameObject;
		GameObject faqItem = Sprite("Question", prefabs, null).gameObject;
		faqItem.AddComponent<UIAnchor>();
		CollapseFAQ collapse = faqItem.AddComponent<CollapseFAQ>();
		collapse.QuestionText = Label("Text", faqItem, "How long does a scan take?");
		collapse.answerText = Label("Answer", faqItem, "About five seconds for each ear.");
		// The answer is its own label object, hidden until the question is opened.
		collapse.Answer = collapse.answerText.transform;
		collapse.Answer.gameObject.SetActive(false);
		// The same question template goes to the help center below.
		faq.AddComponent<FAQManager>().FAQCollapseTemplate = collapse;

		BuildHelpCenter(m, prefabs, collapse);

		m.collectionsWindow = Obj("Collections", ui, false);
		m.collectionsWindow.AddComponent<CollectionChooser>();
		Label("Title", m.collectionsWindow, "Collections");
		string[] titles = { "FIT", "SMART FIT", "JEWELRY", "BRAND" };
		for (int i = 0; i < titles.Length; i++) {
			// titles[i] is the text for enum value i, and the object is named after the enum
			// value.
			AppRoot.Collections c = (AppRoot.Collections)i;
			Label(c.ToString(), m.collectionsWindow, titles[i]).gameObject.AddComponent<CollectionChooser>().collection = c;
		}

		m.modelsWindow = Obj("Models", ui, false);
		GameObject header = Obj("Header", m.modelsWindow);
		Label("Back", header, "<");
		Sprite("Icon", header, null);
		Label("Title", header, "");
		ListManager list = m.modelsWindow.AddComponent<ListManager>();
		list.scrollView = Obj("Scroll", m.modelsWindow);
		GameObject modelGrid = Obj("Grid", list.scrollView);
		list.grid = modelGrid.AddComponent<UIGrid>();
		list.grid.cellWidth = 240;
		list.grid.cellHeight = 300;
		// An inactive item template the list clones.
		list.template = Obj("Item", modelGrid, false);
		list.template.AddComponent<UITexture>();
		Label("Name", list.template, "");

		m.compareWindow = Obj("Compare", ui, false);
		Label("Title", m.compareWindow, "Compare the collections");
		Label("Table", m.compareWindow, "FIT $299 | SMART FIT $349 | JEWELRY $349 & up | BRAND $349 & up");

		BuildConfig(m, led, swatch);

		m.saveWindow = Obj("Save", ui, false);
		Label("Label", Obj("Button", m.saveWindow), "Save");
		TextInput("Name", m.saveWindow, "OwnName").gameObject.AddComponent<SaveData>();

		m.buyWindow = Obj("Buy", ui, false);
		GameObject buyPanel = Obj("Panel", m.buyWindow);
		Label("Title", Obj("Header", buyPanel), "");
		GameObject buyBody = Obj("Body", buyPanel);
		Obj("Image", Obj("Preview", buyBody)).AddComponent<UITexture>();
		GameObject info = Obj("Info", buyBody);
		Label("Name", info, "");
		Label("Price", info, "");
		// The buy terms box, one of the three terms kinds.
		m.buyAgreeCheckbox = CheckBox("Terms", buyPanel, CheckBoxScr.TypeOfTerms.OnBuy);

		BuildOrders(m, backend);
		BuildAccount(m);

		// Ear scan: the record, "nice" and check screens sit in one group.
		m.mainButtons = Obj("Scan", ui, false);
		m.recordWindow = Obj("Record", m.mainButtons, false);
		m.recordWindow.AddComponent<PhoneCamera>();
		// The record ring is marked for recording; the check screen's progress keeps the default.
		Sprite("Progress", Obj("Ring", m.recordWindow), null).gameObject.AddComponent<VideoProgress>().forRecording = true;
		m.whenRecordingTitle = Label("Title", m.recordWindow, "");
		m.recordButton = Label("Rec", m.recordWindow, "REC").gameObject;
		m.recordButton.AddComponent<BoxCollider>();
		m.backFromRecBtn = Label("Back", m.recordWindow, "Back").gameObject;
		m.backFromRecBtn.AddComponent<BoxCollider>();
		m.niceWindow = Obj("Nice", m.mainButtons, false);
		Sprite("Icon", m.niceWindow, null);
		GameObject niceText = Obj("Text", m.niceWindow);
		Label("Done", niceText, "");
		Label("Next", niceText, "");
		m.viewVideoWindow = Obj("Check", m.mainButtons, false);
		Label("Title", m.viewVideoWindow, "Check your video");
		Label("Replay", m.viewVideoWindow, "Play again");
		Sprite("Progress", m.viewVideoWindow, null).gameObject.AddComponent<VideoProgress>();
		m.playVideoObj = Obj("Player", m.viewVideoWindow);

		m.waitPanel = Label("Wait", ui, "Please wait").gameObject;
		m.waitPanel.SetActive(false);
		Sprite("Spinner", m.waitPanel, null).gameObject.AddComponent<LoadIcoRotator>();
		m.BroadcastGameObject = Label("Message", ui, "").gameObject;

		// One model per design name, each with three parts; the back part is attached on load.
		foreach (AppRoot.Collections c in System.Enum.GetValues(typeof(AppRoot.Collections))) {
			foreach (string name in Collection.getArray(c.ToString())) {
				GameObject model = new GameObject(name);
				foreach (string part in new string[] { "Shell", "Cover", "RallaNia_Back" }) {
					Obj(part, model).AddComponent<MeshRenderer>().sharedMaterial = new Material("Plastic_Matte");
				}
				EngineHost.RegisterResource("Models/" + name, model);
			}
		}

		// The new scene's scripts get Awake and OnEnable here.
		EngineHost.EndScene();
	}

	// Configurator: children 0-4 by index, 8 the menu the top bar's ShowHide opens (also
	// childCount-4), "Footer" by name.
	static void BuildConfig(UIManager m, GameObject led, GameObject swatch)
	{
		GameObject config = m.configWindow = Obj("Config", m.gameObject, false);
		GameObject menu = Obj("Menu", config);
		Label("Back", menu, "<");
		UILabel title = Label("Title", menu, "Design");
		GameObject more = Label("More", menu, "...").gameObject;
		GameObject colors = Obj("Colors", config, false);
		colors.AddComponent<DisableCameraRotate>();
		Obj("Swatches", colors).AddComponent<UIGrid>().cellWidth = 60;
		GameObject hsv = Obj("HSV", colors);
		m.hueSprite = Slider("Hue", hsv);
		m.saturationSprite = Slider("Saturation", hsv);
		m.valueSprite = Slider("Value", hsv);
		// The silicone palette starts hidden inside Colors.
		Obj("Silicone", colors, false).AddComponent<UIGrid>().cellWidth = 60;
		GameObject tabs = Obj("Tabs", config);
		GameObject materials = Obj("Materials", config);
		GameObject plastic = Obj("Plastic", materials);
		Finish("Matte", plastic, "Plastic_Matte");
		Finish("Glossy", plastic, "Plastic_Glossy");
		Finish("Clear", plastic, "Plastic_Trans");
		Finish("Gold", Obj("Metal", materials), "Metal_Gold");
		GameObject parts = Obj("Parts", config);
		PartList partList = parts.AddComponent<PartList>();
		GameObject partGrid = Obj("Grid", parts);
		partGrid.AddComponent<UIGrid>().cellWidth = 120;
		GameObject ledPanel = Obj("Led", config);
		string[] ledNames = { "Off", "Red", "Green", "Blue", "White" };
		// Colours are in the same order as the names, one ChangeLed button each.
		Color[] ledColors = { Color.black, Color.red, new Color(0, 1, 0), new Color(0, 0, 1), Color.white };
		for (int i = 0; i < ledNames.Length; i++) {
			Label(ledNames[i], ledPanel, ledNames[i]).gameObject.AddComponent<ChangeLed>().color = ledColors[i];
		}
		Label("Undo", config, "Undo");
		Label("Redo", config, "Redo");
		// Config's children are Menu, Colors, Tabs, Materials, Parts, Led, Undo, Redo, Dropdown,
		// Footer, Hint and Turn. With 12 children, Dropdown is 8 and also 12-4. That needs exactly
		// three children after it.
		GameObject dropdown = Obj("Dropdown", config, false);
		Label("Account", dropdown, "My Account");
		Label("LogOut", dropdown, "Log out");
		GameObject footer = Obj("Footer", config);
		Label("Label", Obj("Buy", footer), "Buy");
		Label("Label", Obj("Share", footer), "Share");
		Label("Label", Obj("Save", footer), "Save");
		Label("Hint", config, "Drag to turn the model");
		Label("Turn", config, "Turn").gameObject.AddComponent<RotateController>();

		ShowHide moreTab = more.AddComponent<ShowHide>();
		more.AddComponent<UIButton>();
		moreTab.objToShow = dropdown.transform;
		// An empty array, so opening the menu involves no other button.
		moreTab.involvedButtons = new Transform[0];
		moreTab.inactiveSprite = "menu_off";
		moreTab.activeSprite = "menu_on";
		ColorShowHide colourTab = Label("Colour", tabs, "Colour").gameObject.AddComponent<ColorShowHide>();
		colourTab.colors = colors;
		colourTab.footer = footer;
		colourTab.panelPalette = hsv;

		// An inactive part template inside the grid that PartList clones.
		GameObject part = Sprite("Part", partGrid, null).gameObject;
		part.SetActive(false);
		ChoosePart choose = part.AddComponent<ChoosePart>();
		choose.colors = colors;
		choose.footer = footer;
		choose.palettePanel = hsv;
		choose.inactiveColor = new Color(0.5f, 0.5f, 0.5f);
		choose.activeColor = Color.white;
		choose.numberInactive = Color.white;
		choose.numberActive = Color.black;
		Obj("Icon", part).AddComponent<UITexture>();
		Label("Text", Sprite("Number", part, null).gameObject, "");
		partList.template = part;

		// A root object of its own; its name label is the configurator's title.
		ModelConfig mc = Obj("ModelConfig", null).AddComponent<ModelConfig>();
		mc.led = led;
		mc.matContainer = materials.transform;
		mc.nameLabel = title;
		mc.paletteManager = Obj("Palette", mc.gameObject).AddComponent<PaletteManager>();
		mc.paletteManager.swatchTemplate = swatch;
	}

	static void BuildHelpCenter(UIManager m, GameObject prefabs, CollapseFAQ faq)
	{
		GameObject center = m.helpCenterWindow = Obj("HelpCenter", m.gameObject, false);
		ZDApi api = center.AddComponent<ZDApi>();
		api.admin = HelpDeskAdmin;
		ZenDeskManager zd = center.AddComponent<ZenDeskManager>();
		zd.api = api;
		// Starts with no categories.
		zd.categories = new List<Category>();
		HelpCenterManager hc = center.AddComponent<HelpCenterManager>();
		hc.userLabel = Label("Greeting", center, "");
		hc.Content = Obj("Content", center);
		hc.CategoryPanel = Obj("Categories", hc.Content);
		Sprite("Loader", center, null).gameObject.AddComponent<RotateLoader>();

		// Panel, Button and Paragraph are templates kept under Prefabs.
		GameObject panel = Obj("Panel", prefabs);
		panel.AddComponent<UIPanel>();
		hc.subPanelTemplate = panel.AddComponent<SectionPanel>();
		hc.subPanelTemplate.label = Label("Title", panel, "");
		GameObject button = Sprite("Button", prefabs, null).gameObject;
		button.AddComponent<UIAnchor>();
		hc.buttonTemplate = button.AddComponent<HelpCenterInteractive>();
		hc.buttonTemplate.body = button.GetComponent<UISprite>();
		hc.buttonTemplate.label = Label("Label", button, "");
		hc.faqParagraph = Label("Paragraph", prefabs, "");
		hc.faqParagraph.gameObject.AddComponent<UIAnchor>();
		hc.faqButtonTemplate = faq;
	}

	static void BuildOrders(UIManager m, OrderStatusBackend backend)
	{
		GameObject orders = m.orderstatusWindow = Obj("Orders", m.gameObject, false);
		OrderStatusManager osm = orders.AddComponent<OrderStatusManager>();
		osm.models = Obj("Models", orders);
		GameObject grid = Obj("Grid", osm.models);
		// An inactive order row, used by the backend as its item template.
		GameObject row = Sprite("Row", grid, null).gameObject;
		row.SetActive(false);
		row.AddComponent<OrderStatusView>();
		Label("Label", row, "Order");
		Label("customize", row, "Customize");
		backend.tempItem = row;
		GameObject tracker = Obj("Tracker", orders);
		osm.trackingItems = new List<TrackingItem>();
		osm.joints = new List<UISprite>();
		string[] stages = { "Ordered", "Printing", "Shipped", "Delivered" };
		for (int i = 0; i < stages.Length; i++) {
			TrackingItem item = Obj(stages[i], tracker).AddComponent<TrackingItem>();
			item.frame = Sprite("Frame", item.gameObject, "frame_off");
			item.icon = Sprite("Icon", item.gameObject, null);
			item.label = Label("Label", item.gameObject, stages[i]);
			item.FrameSpriteNames = new List<string> { "frame_on", "frame_off" };
			item.MainActiveColor = Color.white;
			item.MainInactiveColor = new Color(0.5f, 0.5f, 0.5f);
			item.AltActiveColor = new Color(0.2f, 0.6f, 1f);
			item.AltInactiveColor = new Color(0.3f, 0.3f, 0.3f);
			osm.trackingItems.Add(item);
			if (i > 0) {
				// Joint i is added after stage i and lies between stages i-1 and i. The tracker's
				// children run Ordered, Printing, Joint1, Shipped, Joint2, Delivered, Joint3.
				osm.joints.Add(Sprite("Joint" + i, tracker, null));
			}
		}
		osm.ActiveColor = new Color(0.2f, 0.6f, 1f);
		osm.PassiveColor = new Color(0.5f, 0.5f, 0.5f);
		osm.StatusGameObject = Label("Status", orders, "").gameObject;
		osm.idemNumber = Label("Number", orders, "").gameObject;
		osm.MessageGameObject = Label("Message", orders, "").gameObject;
		backend.publicMessage = Label("Notice", orders, "").gameObject;
	}

	// My Account: 0 header, 1/0 and 1/1 the tabs, 2/0 the designs grid, 3/0 the videos list.
	static void BuildAccount(UIManager m)
	{
		GameObject account = m.archiveWindow = Obj("Account", m.gameObject, false);
		ArchiveManager am = account.AddComponent<ArchiveManager>();
		am.header = Label("Header", account, "My Account");
		GameObject tabs = Obj("Tabs", account);
		GameObject designs = Obj("Designs", account);
		GameObject videos = Obj("Videos", account, false);
		ShowHide designsTab = Tab("Designs", tabs, designs);
		ShowHide videosTab = Tab("Videos", tabs, videos);
		// Designs starts shown and Videos hidden, and each tab lists the other as involved.
		designsTab.isActive = true;
		designsTab.involvedButtons = new Transform[] { videosTab.transform };
		videosTab.involvedButtons = new Transform[] { designsTab.transform };
		GameObject grid = Obj("Grid", designs);
		am.grid = grid.AddComponent<UIGrid>();
		grid.AddComponent<TestGridScr>();
		GameObject item = Obj("Item", grid, false);
		item.AddComponent<UITexture>();
		item.AddComponent<ArchiveItem>();
		Label("Name", item, "");
		videos.AddComponent<VideoListSorter>();
		GameObject videoList = Obj("List", videos);
		am.videosGrid = videoList.AddComponent<UIGrid>();
		am.videosGrid.cellHeight = 60;
		// One per line gives a single column of 60-high rows.
		am.videosGrid.maxPerLine = 1;
		Label("Text", Obj("Row", videoList, false), "");
	}

	static GameObject Obj(string name, GameObject parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (parent != null) {
			go.transform.parent = parent.transform;
		}
		// Deactivation comes after parenting, and a null parent makes a scene root.
		if (!active) {
			go.SetActive(false);
		}
		return go;
	}

	static UILabel Label(string name, GameObject parent, string text)
	{
		UILabel label = Obj(name, parent).AddComponent<UILabel>();
		label.text = text;
		return label;
	}

	static UISprite Sprite(string name, GameObject parent, string spriteName)
	{
		UISprite sprite = Obj(name, parent).AddComponent<UISprite>();
		sprite.spriteName = spriteName;
		return sprite;
	}

	static UIInput TextInput(string name, GameObject parent, string placeholder)
	{
		UIInput input = Obj(name, parent).AddComponent<UIInput>();
		// The placeholder label is the child that Screen shows after an empty "[]".
		input.label = Label("Label", input.gameObject, placeholder);
		return input;
	}

	// A terms box: its tween plays when it was not ticked; child 0 is the tick.
	static GameObject CheckBox(string name, GameObject parent, CheckBoxScr.TypeOfTerms type)
	{
		GameObject box = Label(name, parent, "I accept the terms").gameObject;
		// The tick is the first child added, hence child 0.
		Sprite("Tick", box, "tick");
		box.AddComponent<CheckBoxScr>().type = type;
		box.AddComponent<TweenScale>();
		return box;
	}

	static UISprite Slider(string name, GameObject parent)
	{
		UISprite sprite = Sprite(name, parent, null);
		sprite.gameObject.AddComponent<UISlider>();
		sprite.gameObject.AddComponent<SliderClick>();
		return sprite;
	}

	static void Finish(string name, GameObject parent, string material)
	{
		Label(name, parent, name).gameObject.AddComponent<ChangeMat>().material = new Material(material);
	}

	static ShowHide Tab(string name, GameObject parent, GameObject panel)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UIButton>();
		Label("Label", go, name);
		// forArchive marks the My Account tabs.
		ShowHide tab = go.AddComponent<ShowHide>();
		tab.objToShow = panel.transform;
		tab.forArchive = true;
		tab.inactiveSprite = "tab_off";
		tab.activeSprite = "tab_on";
		return tab;
	}
}

// Stand-in for the phone's camera (a device): while the record screen shows, it films a take into
// UIManager.videoPathNew (5 MB of placeholder bytes, so an upload goes in three parts).
public class PhoneCamera : MonoBehaviour
{
	public int takeBytes = 5000000;

	/// <summary>
	/// Each enable writes a new take of takeBytes bytes over the previous one. The bytes depend
	/// only on their index, so every take is the same. UIManager.Instance must be set by then; the
	/// record window starts inactive, so this first runs when it is shown.
	/// </summary>
	void OnEnable()
	{
		byte[] take = new byte[takeBytes];
		for (int i = 0; i < take.Length; i++) {
			take[i] = (byte)(i * 31);
		}
		File.WriteAllBytes(UIManager.Instance.videoPathNew, take);
	}
}
