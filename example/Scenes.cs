/*
 * Builds each scene's objects for the host: Register gives one builder per scene name to
 * Host.AddScene, and loading that name runs the builder. The builders create plain objects through
 * New, Button, Popup and Label, fill the scripts' public fields with them, and collect each
 * screen's buttons into ObserverCollider arrays that are handed to the scripts. The host holds
 * back Awake while a build runs. A script can therefore be added before its fields are set, and it
 * wakes only after the whole scene exists, in the order its object was created. Scripts on
 * inactive objects wake later, when those objects are activated.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Builds the game's scenes with only what the scripts look up or are given in their inspector
/// fields, and registers them with the engine stand-in by name.
/// </summary>
public static class Scenes {
	/// <summary>
	/// The truck selection scene builds no objects; its one piece of state,
	/// carselection.selectedCar, is set by the truck command instead.
	/// </summary>
	public static void Register() {
		Host.AddScene("menu", Menu);
		Host.AddScene("trucksel", () => { });
		Host.AddScene("levelsel", LevelSelect);
		Host.AddScene("gameplay", Gameplay);
	}

	/// <summary>
	/// Every object in these scenes is made here. Passing active false leaves it inactive, so its
	/// scripts neither wake nor run until something calls SetActive(true). A null parent makes it a
	/// root.
	/// </summary>
	static GameObject New(string name, GameObject parent = null, bool active = true) {
		GameObject go = new GameObject(name);
		go.transform.SetParent(parent?.transform);
		go.SetActive(active);
		return go;
	}

	/// <summary>
	/// The BoxCollider is needed because the host delivers a touch only to an object with an
	/// enabled collider. The observer goes into the caller's list, which becomes that screen's
	/// collider array.
	/// </summary>
	static GameObject Button(string name, GameObject parent, List<ObserverCollider> colliders) {
		GameObject button = New(name, parent);
		button.AddComponent<BoxCollider>();
		colliders.Add(button.AddComponent<ObserverCollider>());
		return button;
	}

	static AudioSource Sound(string name, GameObject parent) => New(name, parent).AddComponent<AudioSource>();

	static TextMesh Label(string name, GameObject parent) => New(name, parent).AddComponent<TextMesh>();

	static void Menu() {
		New("menu").AddComponent<Mainmenu>();
		GameObject music = New("sndbg");
		music.AddComponent<AudioSource>().Play();
		music.AddComponent<DoNotDestroyOnLoad>();
	}

	static void LevelSelect() {
		levelselection select = New("levelselection").AddComponent<levelselection>();
		var colliders = new List<ObserverCollider>();
		select.allbut = New("allbut");
		select.levelPages = new GameObject[CommonFunctions.totalLevelPages];
		for (int p = 0; p < select.levelPages.Length; p++) {
			select.levelPages[p] = New("page" + p, select.allbut);
			// Only the first page sits at x 0; every later page is shifted 32 to the side.
			select.levelPages[p].transform.localPosition = new Vector3(p == 0 ? 0 : 32, 0, 0);
		}
		select.levels = new GameObject[CommonFunctions.totalLevels];
		for (int i = 0; i < select.levels.Length; i++) {
			// Levels are shared out evenly over the pages in index order. With 30 levels and 3
			// pages, level 15 gives 15 * 3 / 30 = 1, the second page, and levels 20 to 29 go on
			// page 2.
			GameObject level = Button(i.ToString(), select.levelPages[i * select.levelPages.Length / select.levels.Length], colliders);
			level.tag = "level";
			New("lock", level);
			New("unlock", level);
			select.levels[i] = level;
		}
		select.trBtnNext = Button("btnNext", select.allbut, colliders).transform;
		select.trBtnPrev = Button("btnPrev", select.allbut, colliders).transform;
		// The back button has no field of its own; it is reachable only through allColliders.
		Button("btnBack", select.allbut, colliders);
		select.allColliders = colliders.ToArray();
		select.popupLoading = New("popupLoading", null, false);
		select.auButton = Sound("auButton", null);
		select.auBg = New("auBg", null, false).AddComponent<AudioSource>();
	}

	/// <summary>
	/// A popup starts inactive and flattened to a y scale of 0. Its buttons join the caller's list,
	/// so several popups can share one collider array.
	/// </summary>
	static GameObject Popup(string name, List<ObserverCollider> colliders, params string[] buttons) {
		GameObject popup = New(name, null, false);
		popup.transform.localScale = new Vector3(1, 0, 1);
		foreach (string button in buttons) Button(button, popup, colliders);
		return popup;
	}

	static GameObject ScorePopup(string name, List<ObserverCollider> colliders, params string[] buttons) {
		GameObject popup = Popup(name, colliders, buttons);
		GameObject data = New("bg_data", popup);
		foreach (string label in new[] { "lblScore", "lblTotalScore", "lblTime" }) Label(label, data);
		return popup;
	}

	/// <summary>
	/// The path must exist: FindChild gives null for a missing child, and reading gameObject from
	/// it then throws.
	/// </summary>
	static GameObject Child(GameObject parent, string path) => parent.transform.FindChild(path).gameObject;

	static void Gameplay() {
		// First, so that its Awake activates the truck before controls looks it up.
		gameplay game = New("gameplay").AddComponent<gameplay>();
		// One inactive truck per selectable truck, 0 to 4. The "Player" + index names are what the
		// finish and crash commands look up for the selected truck.
		game.cars = new GameObject[5];
		for (int i = 0; i < game.cars.Length; i++) {
			game.cars[i] = New("Player" + i, null, false);
			game.cars[i].AddComponent<Car>();
			game.cars[i].AddComponent<AudioSource>();
			game.cars[i].AddComponent<Rigidbody>();
			game.cars[i].AddComponent<BoxCollider>();
		}
		game.tracks = new GameObject[CommonFunctions.totalLevels];
		game.delivery = new GameObject[0];
		GameObject levels = New("Levels");
		for (int i = 0; i < game.tracks.Length; i++) {
			game.tracks[i] = New("track" + (i + 1), null, false);
			GameObject level = New("level" + (i + 1), levels);
			// Each level's anchors are offset by its index. For level3 (i = 2), the level sits at
			// x 200, its _startpos is turned 20 degrees about y, and its endpos is at local z 170.
			level.transform.localPosition = new Vector3(i * 100, 0, 0);
			New("_startpos", level).transform.localRotation = Quaternion.Euler(0, i * 10, 0);
			New("endpos", level).transform.localPosition = new Vector3(0, 0, 150 + i * 10);
		}
		game.levelprops_0to9 = New("levelprops_0to9", null, false);
		game.levelprops_10to19 = New("levelprops_10to19", null, false);
		game.levelprops_20to29 = New("levelprops_20to29", null, false);
		// This is left active with an enabled collider, because the finish command finds it by
		// name and passes that collider to the truck.
		game.finishPos = New("finishPos");
		game.finishPos.AddComponent<BoxCollider>();

		var gameColliders = new List<ObserverCollider>();
		game.popupLevelFailed = ScorePopup("popuplevelfailed", gameColliders, "btnLFHome", "btnLFReset", "btnLFLevels");
		game.popupLevelCleared = ScorePopup("popuplevelcleared", gameColliders, "btnLCHome", "btnLCDone", "btnLCRestart");
		game.popupUnlockTruck = Popup("popupUnlockTruck", gameColliders, "btnTruckUnlockDone");
		game.tmUnlockTruckMsg = Label("lblMessage", game.popupUnlockTruck);
		// gameplay handles only the game-end popup's two buttons, so the levels-end popup has the same.
		game.popupLevelsEnd = Popup("popupLevelsEnd", gameColliders, "btnGameEndHome", "btnGameEndRestart");
		game.popupGameEnd = Popup("popupGameEnd", gameColliders, "btnGameEndHome", "btnGameEndRestart");
		game.allColliders = gameColliders.ToArray();
		// These fields point to buttons that already exist inside the popups, so the popups have
		// to be built first.
		game.Lvl_FBtnHome = Child(game.popupLevelFailed, "btnLFHome");
		game.Lvl_FBtnRetry = Child(game.popupLevelFailed, "btnLFReset");
		game.Lvl_FBtnLevels = Child(game.popupLevelFailed, "btnLFLevels");
		game.Lvl_CBtnHome = Child(game.popupLevelCleared, "btnLCHome");
		game.Lvl_CBtnDone = Child(game.popupLevelCleared, "btnLCDone");
		game.Lvl_CBtnRetry = Child(game.popupLevelCleared, "btnLCRestart");
		game.allBtns = New("allBtns");
		game.popupLoading = New("popupLoading", null, false);

		GameObject sounds = New("sounds");
		game.auButton = Sound("sndButton", sounds);
		GameObject camGUI = New("camGUI");
		// AutomaticPositioning reads this size. At the 1280 by 720 screen the aspect is about
		// 1.78, so a button off centre moves outwards by 2.5 * (1.78 - 1.33), about 1.11.
		camGUI.AddComponent<Camera>().orthographicSize = 2.5f;
		Sound("sndLevelFail", camGUI);
		Sound("sndLevelcmptd", camGUI);

		GameObject ui = New("controlsUI", camGUI);
		// The controls script is added before its fields are filled. This is safe only because its
		// Awake waits for the build to finish.
		controls controls = ui.AddComponent<controls>();
		var driveColliders = new List<ObserverCollider>();
		controls.trAcc = Button("btnAccelerate", ui, driveColliders).transform;
		controls.trBrake = Button("btnBrake", ui, driveColliders).transform;
		controls.trLeft = Button("btnLeft", ui, driveColliders).transform;
		controls.trRight = Button("btnRight", ui, driveColliders).transform;
		controls.trSteering = Button("steeringWheel", ui, driveColliders).transform;
		controls.trSteering.gameObject.AddComponent<SteeringControl>();
		controls.trGear = Button("btnGearBox", ui, driveColliders).transform;
		controls.trGear.gameObject.AddComponent<Renderer>();
		// The pause, camera and restart buttons are added after this loop, so they get no
		// AutomaticPositioning.
		foreach (Transform button in new[] { controls.trAcc, controls.trBrake, controls.trLeft, controls.trRight, controls.trSteering, controls.trGear }) {
			button.gameObject.AddComponent<AutomaticPositioning>();
		}
		Button("btnPause", ui, driveColliders);
		Button("btnCamera", ui, driveColliders);
		controls.goResetBtn = Button("btnRestartGame", ui, driveColliders);
		controls.goResetBtn.SetActive(false);
		controls.allColliders = driveColliders.ToArray();
		controls.dispTime = Label("lblTime", ui);
		controls.dispLevel = Label("lblLevel", ui);

		var popupColliders = new List<ObserverCollider>();
		controls.popupSettings = Popup("popupSettings", popupColliders, "btnContinue", "btnRestart", "btnHome", "btnLevels",
			"btnControl0", "btnControl1", "btnControl2", "btnSide0", "btnSide1", "btnsensitivityplus", "btnsensitivityminus", "btnSound");
		// Popup always makes a root, so the settings popup is moved under camGUI afterwards; this
		// puts it in the UI's hierarchy.
		controls.popupSettings.transform.SetParent(camGUI.transform);
		foreach (string button in new[] { "btnControl0", "btnControl1", "btnControl2", "btnSide0", "btnSide1" }) {
			New("sel", Child(controls.popupSettings, button)).AddComponent<Renderer>();
		}
		New("imgsound", Child(controls.popupSettings, "btnSound")).AddComponent<Renderer>();
		controls.popupColliders = popupColliders.ToArray();
		GameObject bar = New("sensitivityBar", controls.popupSettings);
		controls.trSensitivityBar = bar.transform;
		// The position of each name here becomes its index in arrMats. The segment loop below
		// depends on index 5 being barWhite.
		string[] materials = { "controlSelected", "controlUnselected", "sideSelected", "sideUnselected", "barOrange", "barWhite",
			"gearForward", "gearReverse", "soundOn", "soundOff", "spare", "navUp", "navDown" };
		controls.arrMats = new Material[materials.Length];
		for (int i = 0; i < materials.Length; i++) controls.arrMats[i] = new Material(materials[i]);
		// The ten bar segments, named segment1 to segment10, all start with the barWhite material.
		for (int i = 1; i <= 10; i++) New("segment" + i, bar).AddComponent<Renderer>().material = controls.arrMats[5];
		controls.popupLoading = game.popupLoading;

		controls.camGUI = camGUI.GetComponent<Camera>();
		// Only the main camera starts enabled; the top and reverse cameras are built disabled.
		controls.camMain = New("camMain").AddComponent<Camera>();
		controls.camMain.gameObject.AddComponent<SmoothFollow>();
		controls.camTop = New("camTop").AddComponent<Camera>();
		controls.camTop.enabled = false;
		controls.camReverse = New("camReverse").AddComponent<Camera>();
		controls.camReverse.enabled = false;

		controls.auGear = Sound("sndGear", sounds);
		controls.auBreak = Sound("sndBrake", sounds);
		controls.auTruckReverse = Sound("sndReverse", sounds);
		controls.auTruckHorn = Sound("sndHorn", sounds);
		// The button sound and the loading popup are each one object, shared between the controls
		// and gameplay scripts.
		controls.auButton = game.auButton;
		controls.auInd = new AudioSource[4];
		for (int i = 0; i < controls.auInd.Length; i++) controls.auInd[i] = Sound("sndIndustrial" + i, sounds);
	}
}
