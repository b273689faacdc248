/*
 * Drives the game through typed commands sent to Program.Run, then checks what the scenes show:
 * objects found by name or path, their text, playing audio, material names and local x positions,
 * along with saved PlayerPrefs and static flags. The constructor resets the statics and saved data
 * that outlive a test, so each test starts from truck 0, level 0 and fixed 30-frames-a-second
 * steps. Within one test, saved data and statics carry over from earlier loads, and several tests
 * rely on that to check what a later scene sees.
 */
using UnityEngine;
using Xunit;

// The engine stand-in holds global state, so the tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each job runs as the example runs it: the example's scenes and typed commands, through the
/// engine stand-in's frames. One test a job first, then the rules the jobs rest on.
/// </summary>
public class GameTests {
	/// <summary>
	/// Runs before every test, since xUnit builds a new instance for each; without it a chosen car
	/// or level, or an unlocked key, would carry into the next test.
	/// </summary>
	public GameTests() {
		Scenes.Register();
		PlayerPrefs.DeleteAll();
		carselection.selectedCar = 0;
		levelselection.selectedLevel = 0;
		Mainmenu.isFromMenu = false;
		// Frames don't wait for real time; the test of the real-time clock turns this off.
		Time.captureFramerate = 30;
	}

	/// <summary>
	/// Commands run in the order given, each through Program.Run, so a list reads as a script such
	/// as a tap followed by a wait.
	/// </summary>
	static void Play(params string[] commands) {
		foreach (string command in commands) Program.Run(command);
	}

	/// <summary>
	/// GameObject.Find gives null when no active object has the name, so Assert.Null on it means
	/// hidden or gone; a name with slashes is matched as a path, as in 1/unlock.
	/// </summary>
	static GameObject Shown(string name) => GameObject.Find(name);
	static string Text(string name) => Shown(name).GetComponent<TextMesh>().text;
	static bool Playing(string name) => Shown(name).GetComponent<AudioSource>().isPlaying;
	static string Material(string name) => Shown(name).GetComponent<Renderer>().material.name;
	/// <summary>
	/// Local, not world, position, so the layout checks compare offsets inside the parent.
	/// </summary>
	static float X(string name) => Shown(name).transform.localPosition.x;
	static controls Controls => Shown("controlsUI").GetComponent<controls>();
	static void Unlock(string key) => CommonFunctions.changeGameDictionary(key, "no");
	/// <summary>
	/// Worked: 16/9 − 4/3 ≈ 0.444, and times 2.5 that is ≈ 1.111, the extra distance the layout
	/// checks below add outward on each side.
	/// </summary>
	const float Shift = 2.5f * (16f / 9 - 4f / 3);// AutomaticPositioning on the 16:9 screen

	/// <summary>
	/// Expects the loading popup at once after the tap; after 0.1 s the named scene is loaded and
	/// the popup has gone with the old scene.
	/// </summary>
	static void AssertButtonLoads(string button, string scene) {
		Play("tap " + button);
		Assert.NotNull(Shown("popupLoading"));
		Play("wait 0.1");
		Assert.Equal(scene, Application.loadedLevelName);
		Assert.Null(Shown("popupLoading"));
	}

	[Fact]
	public void OpeningLevelSelectShowsTheTrucksLocks() {
		// Leftover pause state, as a level would leave it; opening level select must reset the
		// time scale and both flags.
		Time.timeScale = 0;
		gameplay.isPaused = gameplay.isGameStopped = true;
		// Level 1 and truck 1 are opened, so with truck 1 chosen, button 1 shows its unlocked
		// child and button 2 stays locked.
		Unlock("level1player1locked");
		Unlock("playertruck1locked");
		Play("truck 1", "load levelsel");
		Assert.Equal(1, Time.timeScale);
		Assert.False(gameplay.isPaused || gameplay.isGameStopped);
		Assert.NotNull(Shown("1/unlock"));
		Assert.Null(Shown("1/lock"));
		Assert.NotNull(Shown("2/lock"));
		Assert.Null(Shown("btnPrev"));
		Assert.NotNull(Shown("btnNext"));
		Assert.True(Playing("auBg"));
		// Reached a second time after the menu, auBg is no longer found.
		Play("load menu", "load levelsel");
		Assert.Null(Shown("auBg"));
	}

	[Fact]
	public void OnlyAnUnlockedLevelLoadsAndTapsWhileLoadingAreIgnored() {
		// Level 1 is locked for truck 0, so the tap plays the button sound but loads nothing. Once
		// level 0 starts loading, the tap on 1 is ignored and selectedLevel stays 0.
		Play("load levelsel", "tap 1");
		Assert.True(Playing("auButton"));
		Assert.Null(Shown("popupLoading"));
		Play("tap 0", "tap 1");
		Assert.NotNull(Shown("popupLoading"));
		Play("wait 0.1");
		Assert.Equal("gameplay", Application.loadedLevelName);
		Assert.Equal(0, levelselection.selectedLevel);
	}

	[Fact]
	public void NextAndPrevSlideThePages() {
		// The 1 s wait lets the slide finish; pages sit 32 apart, so Next moves page0 to −32 and
		// page1 to 0.
		Play("load levelsel", "tap btnNext", "wait 1");
		Assert.Equal(-32, X("page0"));
		Assert.Equal(0, X("page1"));
		Assert.NotNull(Shown("btnPrev"));
		Play("tap btnNext", "wait 1");
		Assert.Equal(0, X("page2"));
		// page2 is the last page, so Next is hidden there.
		Assert.Null(Shown("btnNext"));
		Play("tap btnPrev", "wait 1");
		Assert.Equal(0, X("page1"));
		Assert.Equal(32, X("page2"));
		Assert.NotNull(Shown("btnNext"));
	}

	[Fact]
	public void BackOrEscapeGoesToTruckSelection() {
		Play("load levelsel");
		AssertButtonLoads("btnBack", "trucksel");
		// Escape has to be pressed and released before the 0.1 s load wait.
		Play("load levelsel", "key Escape", "keyup Escape", "wait 0.1");
		Assert.Equal("trucksel", Application.loadedLevelName);
	}

	[Fact]
	public void AStartedLevelHasTheTruckAtItsStart() {
		Unlock("playertruck2locked");
		Play("load menu", "truck 2");
		// Zero-based: index 11 is shown as LEVEL: 12, uses level12's start point and takes the
		// 10-to-19 props group.
		levelselection.selectedLevel = 11;
		Play("load gameplay");
		Transform truck = Shown("Player2").transform;
		Assert.Equal(Shown("Levels/level12/_startpos").transform.position.ToString(), truck.position.ToString());
		Assert.Equal(110, truck.rotation.eulerAngles.y);
		Assert.NotNull(Shown("track12"));
		Assert.NotNull(Shown("levelprops_10to19"));
		Assert.Null(Shown("levelprops_0to9"));
		// finishPos takes the end point's world position as its local position.
		Assert.Equal(Shown("level12/endpos").transform.position.ToString(), Shown("finishPos").transform.localPosition.ToString());
		Assert.Same(truck, SmoothFollow.target);
		Assert.Equal("LEVEL: 12", Text("lblLevel"));
		Assert.Equal("00:00", Text("lblTime"));
		Assert.Null(Shown("sndbg"));
		Assert.False(Mainmenu.isFromMenu);
	}

	[Fact]
	public void AcceleratingDrivesAndStartsTheRealTimeClock() {
		// Real time here, because the level clock is a stopwatch: it stays at 00:00 until the
		// truck is driven, and 1.2 s of driving shows 00:01.
		Time.captureFramerate = 0;
		Play("load gameplay", "wait 0.3");
		Assert.Equal("00:00", Text("lblTime"));
		Play("key UpArrow", "wait 1.2", "keyup UpArrow");
		Assert.True(Shown("Player0").transform.position.z > 1);
		Assert.Equal("00:01", Text("lblTime"));
		// Driving raises the truck's audio pitch above 1.
		Assert.True(Shown("Player0").GetComponent<AudioSource>().pitch > 1);
	}

	[Fact]
	public void CameraButtonSwitchesToTheTopViewAtTheTrucksHeight() {
		Unlock("playertruck3locked");
		Play("truck 3", "load gameplay", "tap btnCamera");
		Assert.False(Controls.camMain.enabled);
		Assert.True(Controls.camTop.enabled);
		// For truck 3 the top camera is expected at local z 5.
		Assert.Equal(5, Controls.camTop.transform.localPosition.z);
		Play("tap btnCamera");
		Assert.True(Controls.camMain.enabled);
		Assert.False(Controls.camTop.enabled);
	}

	[Fact]
	public void ReverseGearDrivesBackwards() {
		Play("load gameplay", "tap btnGearBox");
		Assert.False(controls.isGearFwd);
		Assert.True(Controls.camReverse.enabled);
		// Reverse switches to the rear camera and its sound and gear material; one second of
		// acceleration then moves the truck back past z −1.
		Assert.Equal("(0, 6, 11)", Controls.camReverse.transform.localPosition.ToString());
		Assert.True(Playing("sndReverse"));
		Assert.Equal("gearReverse", Material("btnGearBox"));
		Play("down btnAccelerate", "wait 1", "up btnAccelerate");
		Assert.True(Shown("Player0").transform.position.z < -1);
		Play("tap btnGearBox");
		Assert.True(Controls.camMain.enabled);
		Assert.Equal("gearForward", Material("btnGearBox"));
	}

	[Fact]
	public void PauseFreezesPlayUntilContinueOrALoad() {
		// Half a second of driving starts the stopwatch, so the test can see pausing stop it.
		Play("load gameplay", "down btnAccelerate", "wait 0.5", "up btnAccelerate", "tap btnPause");
		Assert.True(gameplay.isPaused);
		Assert.Equal(0, Time.timeScale);
		Assert.False(Controls.stopWatch.IsRunning);
		// The sensitivity bar at its default: segment 5 orange and segment 6 white.
		Assert.Equal("barOrange", Material("segment5"));
		Assert.Equal("barWhite", Material("segment6"));
		// The camera button does nothing while paused.
		Play("tap btnCamera");
		Assert.True(Controls.camMain.enabled);
		Play("tap btnContinue", "wait 0.5");
		Assert.False(gameplay.isPaused);
		Assert.Equal(1, Time.timeScale);
		Assert.True(Controls.stopWatch.IsRunning);
		Assert.Null(Shown("popupSettings"));
		// Each pause button is tried from a freshly loaded and paused level.
		foreach (var (button, scene) in new[] { ("btnRestart", "gameplay"), ("btnHome", "menu"), ("btnLevels", "levelsel") }) {
			Play("load gameplay", "tap btnPause");
			AssertButtonLoads(button, scene);
		}
	}

	[Fact]
	public void SettingsAreMarkedAppliedAndSaved() {
		// Layout 0, side 1, one sensitivity step up and a sound toggle, each saved to PlayerPrefs
		// straight away.
		Play("load gameplay", "tap btnPause", "tap btnControl0", "tap btnSide1", "tap btnsensitivityplus", "tap btnSound");
		Assert.Equal(0, PlayerPrefs.GetInt("GameControl"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameControlSide"));
		Assert.Equal(3, PlayerPrefs.GetFloat("SteeringSensitivity"));
		Assert.Equal(1, PlayerPrefs.GetInt("GameSound"));
		Assert.Equal("controlSelected", Material("btnControl0/sel"));
		Assert.Equal("controlUnselected", Material("btnControl2/sel"));
		Assert.Equal("sideSelected", Material("btnSide1/sel"));
		Assert.Equal("sideUnselected", Material("btnSide0/sel"));
		Assert.Equal("soundOn", Material("imgsound"));
		// From the starting setting one tap turns sound on at volume 1, and the next tap turns it
		// off.
		Assert.Equal(1, AudioListener.volume);
		Assert.Null(Shown("steeringWheel"));
		// Side 1 mirrors layout 0; each button keeps its 4:3 gap to the nearer side.
		Assert.Equal(3.3f + Shift, X("btnRight"), 3);
		// Worked: −2 − 1.111 ≈ −3.111, which puts the accelerate button on the left.
		Assert.Equal(-2 - Shift, X("btnAccelerate"), 3);
		Play("tap btnSound");
		Assert.Equal(0, AudioListener.volume);
		Assert.Equal("soundOff", Material("imgsound"));
	}

	[Fact]
	public void ReturningFromTheBackgroundPausesUnlessTheLevelEnded() {
		// Going to the background only stops the stopwatch; the pause popup and the zero time
		// scale come on return.
		Play("load gameplay", "down btnAccelerate", "wait 0.5", "background");
		Assert.False(Controls.stopWatch.IsRunning);
		Assert.Null(Shown("popupSettings"));
		Play("foreground");
		Assert.True(gameplay.isPaused);
		Assert.NotNull(Shown("popupSettings"));
		Assert.Equal(0, Time.timeScale);
		// After a crash the level is over, so returning does not pause.
		Play("load gameplay", "crash", "background", "foreground");
		Assert.False(gameplay.isPaused);
		Assert.Null(Shown("popupSettings"));
	}

	[Fact]
	public void CrashShowsTheFailedPopupAndItsButtons() {
		// Set beforehand: a crash adds nothing, so the total stays 300 on screen and in storage.
		PlayerPrefs.SetInt("totalscore", 300);
		Play("load gameplay", "crash");
		Assert.Equal("Level Score\n 0", Text("popuplevelfailed/bg_data/lblScore"));
		Assert.Equal("Total Score\n300", Text("popuplevelfailed/bg_data/lblTotalScore"));
		Assert.Equal("Time - 00:00", Text("popuplevelfailed/bg_data/lblTime"));
		Assert.True(Playing("sndLevelFail"));
		Assert.Equal(300, PlayerPrefs.GetInt("totalscore"));
		foreach (var (button, scene) in new[] { ("btnLFHome", "menu"), ("btnLFReset", "gameplay"), ("btnLFLevels", "levelsel") }) {
			Play("load gameplay", "crash");
			AssertButtonLoads(button, scene);
		}
	}

	[Fact]
	public void FinishScoresAndUnlocksTheNextLevelForThisTruck() {
		// Finishing stops time. Worked: truck 0 scores 500 on level 0, and an instant run earns
		// the top 85% bonus, so 500 + 425 = 925, which becomes the total and the reported high
		// score.
		Play("load gameplay", "finish");
		Assert.Equal(0, Time.timeScale);
		Assert.Equal("Level Score\n925", Text("popuplevelcleared/bg_data/lblScore"));
		Assert.Equal("Total Score\n925", Text("popuplevelcleared/bg_data/lblTotalScore"));
		Assert.Equal(925, PlayerPrefs.GetInt("totalscore"));
		Assert.Equal(925, Social.reportedScores[CommonFunctions.gpHighScoresId]);
		// The next level opens only for the truck that cleared it.
		Assert.Equal("no", CommonFunctions.getGameDictionaryData("level1player0locked"));
		Assert.Equal("yes", CommonFunctions.getGameDictionaryData("level1player1locked"));
		// Done loads the next level, and Restart then replays that same level, LEVEL: 2.
		AssertButtonLoads("btnLCDone", "gameplay");
		Assert.Equal("LEVEL: 2", Text("lblLevel"));
		Play("finish");
		AssertButtonLoads("btnLCRestart", "gameplay");
		Assert.Equal("LEVEL: 2", Text("lblLevel"));
		Play("finish");
		AssertButtonLoads("btnLCHome", "menu");
	}

	[Fact]
	public void TheLastLevelUnlocksTheNextTruckAndEndsTheGame() {
		// The last level opens the next truck; its message shows first, and the cleared popup
		// appears only after Done on it.
		levelselection.selectedLevel = CommonFunctions.totalLevels - 1;
		Play("load gameplay", "finish");
		Assert.Equal("no", CommonFunctions.getGameDictionaryData("playertruck1locked"));
		Assert.EndsWith("Van", Text("lblMessage"));
		Assert.Null(Shown("popuplevelcleared"));
		Play("tap btnTruckUnlockDone");
		Assert.NotNull(Shown("popuplevelcleared"));
		Assert.False(PlayerPrefs.HasKey("level30player0locked"));
		// The end popup needs a short wait after Done.
		Play("tap btnLCDone", "wait 0.3");
		Assert.NotNull(Shown("popupLevelsEnd"));
		Assert.Null(Shown("popupGameEnd"));
		AssertButtonLoads("btnGameEndHome", "menu");

		// With truck 4, the same finish shows no truck message and ends with the game-end popup,
		// whose restart goes to truck selection.
		Unlock("playertruck4locked");
		Play("truck 4", "load gameplay", "finish");
		Assert.NotNull(Shown("popuplevelcleared"));
		Play("tap btnLCDone", "wait 0.3");
		Assert.NotNull(Shown("popupGameEnd"));
		Assert.Null(Shown("popupLevelsEnd"));
		AssertButtonLoads("btnGameEndRestart", "trucksel");
	}

	[Fact]
	public void EscapeLeavesForLevelSelectUnlessPaused() {
		// Escape is ignored while paused; after Continue it leaves for level select.
		Play("load gameplay", "tap btnPause", "key Escape", "keyup Escape", "wait 0.1");
		Assert.Equal("gameplay", Application.loadedLevelName);
		Play("tap btnContinue", "key Escape", "keyup Escape", "wait 0.1");
		Assert.Equal("levelsel", Application.loadedLevelName);
	}

	[Fact]
	public void StandingIdleTenSecondsShowsTheResetButton() {
		// Standing still straight after loading never shows the button. The 10 s count starts once
		// the truck has moved, so 9 s idle is too soon and 11 s is enough.
		Play("load gameplay", "wait 11");
		Assert.Null(Shown("btnRestartGame"));
		Play("down btnAccelerate", "wait 0.2", "up btnAccelerate", "wait 9");
		Assert.Null(Shown("btnRestartGame"));
		Play("wait 2");
		Assert.NotNull(Shown("btnRestartGame"));
		// Accelerating hides the button again within 0.1 s.
		Play("down btnAccelerate", "wait 0.1");
		Assert.Null(Shown("btnRestartGame"));
		Play("up btnAccelerate", "wait 12");
		AssertButtonLoads("btnRestartGame", "gameplay");
	}

	[Fact]
	public void HornAndAmbienceStartOnTimeButNotWhileStopped() {
		// At 2.1 s only the first ambience sound plays; by 14.6 s the fourth one and the horn
		// play. After a crash the horn stays silent at 10.5 s.
		Play("load gameplay", "wait 2.1");
		Assert.True(Playing("sndIndustrial0"));
		Assert.False(Playing("sndIndustrial1"));
		Assert.False(Playing("sndHorn"));
		Play("wait 12.5");
		Assert.True(Playing("sndIndustrial3"));
		Assert.True(Playing("sndHorn"));
		Play("load gameplay", "crash", "wait 10.5");
		Assert.False(Playing("sndHorn"));
	}

	[Fact]
	public void FailedAndClearedButtonsCanBeTurnedOff() {
		Play("load gameplay", "crash");
		// With the buttons off, a tap loads nothing and the cleared popup's Done collider is
		// disabled too; turning them on makes the tap load again.
		gameplay.Instance.ActiveAndDeactiveBtns(false);
		Play("tap btnLFHome");
		Assert.Null(Shown("popupLoading"));
		Assert.False(gameplay.Instance.Lvl_CBtnDone.GetComponent<BoxCollider>().enabled);
		gameplay.Instance.ActiveAndDeactiveBtns(true);
		AssertButtonLoads("btnLFHome", "menu");
	}

	[Fact]
	public void TheMenuMusicIsKeptOnceAndNotFromGameplay() {
		// Host.roots lists the root objects; the menu music survives loads, and returning to the
		// menu never duplicates it.
		Play("load menu", "load levelsel", "load menu");
		Assert.Single(Host.roots, root => root.name == "sndbg");
		Play("load gameplay", "load menu");
		Assert.Single(Host.roots, root => root.name == "sndbg");
		Play("load gameplay");
		new GameObject("sndgame").AddComponent<DoNotDestroyOnLoad>();
		Play("load levelsel");
		// Loading level select from gameplay removes both kept music objects, including one kept
		// through DoNotDestroyOnLoad.
		Assert.DoesNotContain(Host.roots, root => root.name == "sndbg" || root.name == "sndgame");
	}

	[Fact]
	public void SteeringFollowsButtonsOrWheelScaledBySensitivity() {
		// Layout 0 steers with buttons and layout 2 with the wheel. A drag of 50 steers right,
		// releasing turns the wheel back to 0 within 1 s, and sensitivity 0 leaves x exactly 0.
		PlayerPrefs.SetInt("GameControl", 0);
		Play("load gameplay", "down btnAccelerate", "down btnLeft", "wait 2");
		Assert.True(Shown("Player0").transform.position.x < -0.1f);
		PlayerPrefs.SetInt("GameControl", 2);
		Play("load gameplay", "down btnAccelerate", "drag steeringWheel 50", "wait 2");
		Assert.True(Shown("Player0").transform.position.x > 0.1f);
		Play("up steeringWheel", "wait 1");
		Assert.Equal(0, Shown("steeringWheel").transform.localRotation.eulerAngles.z);
		PlayerPrefs.SetFloat("SteeringSensitivity", 0);
		Play("load gameplay", "down btnAccelerate", "drag steeringWheel 50", "wait 2");
		Assert.Equal(0, Shown("Player0").transform.position.x);
	}

	[Fact]
	public void BrakeSlowsToAStopWithItsSoundOnlyAboveSpeedTen() {
		// After 1 s of acceleration, braking is silent; after 3 s the speed is over ten and the
		// brake sound plays; 2 s of braking brings motorSpeed to 0.
		Play("load gameplay", "down btnAccelerate", "wait 1", "up btnAccelerate", "down btnBrake");
		Assert.False(Playing("sndBrake"));
		Play("up btnBrake", "down btnAccelerate", "wait 3", "up btnAccelerate", "down btnBrake");
		Assert.True(Playing("sndBrake"));
		Play("wait 2");
		Assert.Equal(0, Shown("Player0").GetComponent<Car>().motorSpeed);
	}

	[Fact]
	public void LayoutsOneAndTwoPlaceTheirButtonsOnEitherSide() {
		// Layout 1 has pedals only. Worked: accelerate at 3 + 1.111 ≈ 4.111 and brake at −4.111;
		// layout 2 on side 1 puts the wheel at 3.611 and the gear box at −4.371.
		Play("load gameplay", "tap btnPause", "tap btnControl1");
		Assert.Null(Shown("btnLeft"));
		Assert.Null(Shown("steeringWheel"));
		Assert.Equal(3 + Shift, X("btnAccelerate"), 3);
		Assert.Equal(-3 - Shift, X("btnBrake"), 3);
		Play("tap btnControl2", "tap btnSide1");
		Assert.Equal(2.5f + Shift, X("steeringWheel"), 3);
		Assert.Equal(-3.26f - Shift, X("btnGearBox"), 3);
		Assert.Equal("controlSelected", Material("btnControl2/sel"));
		Assert.Equal("controlUnselected", Material("btnControl1/sel"));
	}

	[Fact]
	public void SensitivityStaysWithinTheBar() {
		Play("load gameplay", "tap btnPause");
		// Six minus taps from the default reach 0 and hold there; eleven plus taps from 0 stop at
		// 5, the full bar.
		for (int i = 0; i < 6; i++) Play("tap btnsensitivityminus");
		Assert.Equal(0, Controls.steeringSensitivityValue);
		Assert.Equal(0, PlayerPrefs.GetFloat("SteeringSensitivity"));
		Assert.Equal("barWhite", Material("segment1"));
		for (int i = 0; i < 11; i++) Play("tap btnsensitivityplus");
		Assert.Equal(5, Controls.steeringSensitivityValue);
		Assert.Equal("barOrange", Material("segment10"));
	}

	[Fact]
	public void ClearedScoreAddsTheTrucksBonusAndRewardsARunUnderTheTime() {
		// The saved level time is read over the default: 0 s with truck 0's 2 s, so any run is at or over it.
		CommonFunctions.changeGameDictionary("level0time", "-2");
		Play("load gameplay", "finish");
		Assert.Equal("Level Score\n500", Text("popuplevelcleared/bg_data/lblScore"));
		Unlock("playertruck1locked");
		Play("truck 1", "load gameplay", "finish");
		// Truck 1 makes it 2 s and 600 points; an instant run beats that by over 15%, for the top bonus, 85%.
		Assert.Equal("Level Score\n1110", Text("popuplevelcleared/bg_data/lblScore"));
		Assert.Equal("Total Score\n1610", Text("popuplevelcleared/bg_data/lblTotalScore"));
	}

	[Fact]
	public void ACrashAndAFinishCountOnce() {
		// Only the first of the two events counts: the second shows no popup, and the total of 925
		// holds just the one finish.
		Play("load gameplay", "finish", "crash");
		Assert.Null(Shown("popuplevelfailed"));
		Play("load gameplay", "crash", "finish");
		Assert.Null(Shown("popuplevelcleared"));
		Assert.Equal(925, PlayerPrefs.GetInt("totalscore"));
	}
}
