/*
 * Runs one level of a driving game scene. Awake resets the shared static flags, activates the
 * chosen vehicle and finds the controls component. Start then turns on the prop group and track
 * for the selected level, puts the vehicle on that level's start marker and moves the finish
 * object onto its end marker. Touch-up events from every ObserverCollider are routed by collider
 * name to scene loads or popups. A run ends through showLevelFailed, showUnlockTruck or
 * showLevelCleared, which stop the controls' stopwatch and sound; the cleared path scores the run,
 * adds it to the stored total, reports it on Android and unlocks the next level.
 */
using System;
using UnityEngine;

public class gameplay : MonoBehaviour {
    /// <summary>
    /// Set in Awake, so it points at the instance of the most recently loaded gameplay scene.
    /// </summary>
    public static gameplay Instance;
    public static string selectedCar;
    public GameObject[] cars;
    public GameObject[] tracks;
    public GameObject[] delivery;
    public GameObject levelprops_0to9;
    public GameObject levelprops_10to19;
    public GameObject levelprops_20to29;
    /// <summary>
    /// Start subscribes processButtonsDown and processButtonsUp to every collider in this array.
    /// </summary>
    public ObserverCollider[] allColliders;
    private controls objControls;
    public GameObject popupControls;
    public GameObject popupLoading;
    public GameObject popupLevelFailed;
    public GameObject popupLevelCleared;
    public GameObject allBtns;
    public GameObject popupUnlockTruck;
    public GameObject popupGameEnd;
    public GameObject popupLevelsEnd;
    /// <summary>
    /// These static flags survive scene loads, so Awake resets them each time the scene is reloaded
    /// by Retry or Done.
    /// </summary>
    public static bool isPaused;
    public static bool isGameStopped;
    public static bool isTruckUnlocked;
    public TextMesh tmUnlockTruckMsg;
    public AudioSource auButton;
    public AudioSource LvlFail;
    public AudioSource LvlCmptd;
    /// <summary>
    /// Once true, Update and the touch handlers ignore all input until the requested scene finishes
    /// loading.
    /// </summary>
    private bool isLoading;
    
    public TimeSpan tsTotalTime;
    private int reportScore;
    public GameObject finishPos;
    public GameObject Lvl_FBtnHome;
    public GameObject Lvl_FBtnLevels;
    public GameObject Lvl_FBtnRetry;
    public GameObject Lvl_CBtnHome;
    public GameObject Lvl_CBtnDone;
    public GameObject Lvl_CBtnRetry;
    private Vector3 carStartPos = Vector3.zero;
    private string leaderboardID = string.Empty;

    private void Awake() {
        Instance=this;
        // The flag is cleared after the first entry, so a retry reload does not try to destroy the
        // menu music object again.
        if (Mainmenu.isFromMenu) {
            Destroy(GameObject.Find("sndbg"));
            Mainmenu.isFromMenu=false;
        }
        isPaused=false;
        isGameStopped=false;
        isLoading=false;
        isTruckUnlocked=false;
        // carselection.selectedCar indexes the cars array directly, so it must lie within the
        // array's bounds.
        cars[carselection.selectedCar].SetActive(true);
        // showLevelCleared sets timeScale to 0, and Unity keeps that global value across scene
        // loads, so it is restored here.
        Time.timeScale=1;
        // The object named "controlsUI" must exist when the scene wakes; its stopwatch, timer text
        // and sound switch are used by every end-of-level path.
        objControls= GameObject.Find("controlsUI").GetComponent<controls>();
    }

    private void Start() {
        AdmobCall.instance.StartInterstitialAd();
        AdmobCall.instance.LoadInterstitialAd();
        // Only touch-up does real work; the touch-down handler returns without doing anything.
        foreach (ObserverCollider observerCollider in this.allColliders) {
            observerCollider.TouchDown += this.processButtonsDown;
            observerCollider.TouchUp += this.processButtonsUp;
        }
        // Levels are grouped in bands of ten, so level 12 activates the second prop group; an
        // index outside 0 to 29 activates no props.
        if (levelselection.selectedLevel >= 0 && levelselection.selectedLevel <= 9) {
            this.levelprops_0to9.SetActive(true);
        } else if (levelselection.selectedLevel >= 10 && levelselection.selectedLevel <= 19) {
            this.levelprops_10to19.SetActive(true);
        } else if (levelselection.selectedLevel >= 20 && levelselection.selectedLevel <= 29) {
            this.levelprops_20to29.SetActive(true);
        }
        // Indices are 0-based but scene names are 1-based, so selectedLevel 0 uses
        // "level1/_startpos" and "level1/endpos".
        this.tracks[levelselection.selectedLevel].SetActive(true);
        carStartPos = GameObject.Find("Levels/level" + (levelselection.selectedLevel + 1) + "/_startpos").transform.position;
        this.cars[carselection.selectedCar].transform.position = carStartPos;
        // Position comes from the marker's world position, while rotation comes from its
        // localRotation.
        this.cars[carselection.selectedCar].transform.rotation = GameObject.Find("level" + (levelselection.selectedLevel + 1) + "/_startpos").transform.localRotation;
        // Points the follow camera at the active vehicle.
        SmoothFollow.target = this.cars[carselection.selectedCar].transform;
        GameObject endPos = GameObject.Find("level" + (levelselection.selectedLevel + 1) + "/endpos");
        this.finishPos.transform.localPosition = endPos.transform.position;
        this.finishPos.transform.rotation = endPos.transform.rotation;
        // These lookups replace whatever AudioSources were assigned in the inspector.
        this.LvlFail = GameObject.Find("camGUI/sndLevelFail").GetComponent<AudioSource>();
        this.LvlCmptd = GameObject.Find("camGUI/sndLevelcmptd").GetComponent<AudioSource>();
    }
    private void Update() {
        if (this.isLoading || isPaused)
            return;
        // GetKey is true on every frame the key is held, but isLoading stops the load from being
        // requested twice.
        if (Input.GetKey(KeyCode.Escape)) {
            isLoading=true;
            popupLoading.SetActive(true);
            Application.LoadLevel("levelsel");
        }
    }
    /// <summary>
    /// Enables or disables the BoxColliders of the three Lvl_F and three Lvl_C buttons, which
    /// controls whether those colliders can receive touches.
    /// </summary>
    public void ActiveAndDeactiveBtns(bool Status) {
        this.Lvl_FBtnHome.GetComponent<BoxCollider>().enabled=Status;
        this.Lvl_FBtnLevels.GetComponent<BoxCollider>().enabled=Status;
        this.Lvl_FBtnRetry.GetComponent<BoxCollider>().enabled=Status;
        this.Lvl_CBtnHome.GetComponent<BoxCollider>().enabled=Status;
        this.Lvl_CBtnRetry.GetComponent<BoxCollider>().enabled=Status;
        this.Lvl_CBtnDone.GetComponent<BoxCollider>().enabled=Status;
    }
    public void processButtonsDown(ObserverTouch source) {
        if (isPaused || this.isLoading)
            return;
    }
    public void processButtonsUp(ObserverTouch source) {
        // The collider's GameObject name decides which button was released.
        string name = source.TouchCollider.name;
        if (this.isLoading || isPaused)
            return;
        if (Input.GetKey(KeyCode.Escape)) {
            isLoading=true;
            popupLoading.SetActive(true);
            Application.LoadLevel("levelsel");
            return;
        }
        // The nested inequality chain works like a switch on the name, and any unmatched name
        // returns without doing anything. btnLCDone advances to the next level. btnLCRestart and
        // btnLFReset reload "gameplay". The three Home buttons load "menu", btnLFLevels loads
        // "levelsel", and btnGameEndRestart loads "trucksel".
        if (name != "btnLCDone") {
            if (name != "btnLCRestart") {
                if (name != "btnLCHome") {
                    if (name != "btnLFHome") {
                        if (name != "btnLFReset") {
                            if (name != "btnLFLevels") {
                                if (name != "btnTruckUnlockDone") {
                                    if (name != "btnGameEndHome") {
                                        if (name != "btnGameEndRestart") {
                                            return;
                                        }
                                        auButton.Play();
                                        this.popupGameEnd.SetActive(false);
                                        this.popupLoading.SetActive(true);
                                        this.isLoading=true;
                                        Application.LoadLevel("trucksel");
                                    } else {
                                        auButton.Play();
                                        this.popupGameEnd.SetActive(false);
                                        this.popupLoading.SetActive(true);
                                        this.isLoading=true;
                                        Application.LoadLevel("menu");
                                    }
                                } else {
                                    // The unlock popup postpones scoring: showUnlockTruck does not
                                    // score the run, so the score is computed only when this
                                    // button is released.
                                    auButton.Play();
                                    this.popupUnlockTruck.SetActive(false);
                                    this.showLevelCleared();
                                }
                            } else {
                                auButton.Play();
                                this.popupLevelFailed.SetActive(false);
                                this.popupLoading.SetActive(true);
                                this.isLoading=true;
                                Application.LoadLevel("levelsel");
                            }
                        } else {
                            auButton.Play();
                            this.popupLevelFailed.SetActive(false);
                            this.popupLoading.SetActive(true);
                            this.isLoading=true;
                            Application.LoadLevel("gameplay");
                        }
                    } else {
                        auButton.Play();
                        this.popupLevelFailed.SetActive(false);
                        this.popupLoading.SetActive(true);
                        this.isLoading=true;
                        Application.LoadLevel("menu");
                    }
                } else {
                    auButton.Play();
                    this.popupLevelCleared.SetActive(false);
                    this.popupLoading.SetActive(true);
                    this.isLoading=true;
                    Application.LoadLevel("menu");
                }
            } else {
                auButton.Play();
                this.popupLevelCleared.SetActive(false);
                this.popupLoading.SetActive(true);
                this.isLoading=true;
                Application.LoadLevel("gameplay");
            }
        } else {
            auButton.Play();
            // With totalLevels at 30, for example, levels 0 to 28 advance and reload, while level
            // 29 falls to the end-of-levels branches.
            if (levelselection.selectedLevel < CommonFunctions.totalLevels-1) {
                levelselection.selectedLevel++;
                this.popupLevelCleared.SetActive(false);
                this.popupLoading.SetActive(true);
                this.isLoading=true;
                Application.LoadLevel("gameplay");
            } else if (levelselection.selectedLevel == CommonFunctions.totalLevels-1 && carselection.selectedCar <= 3) {
                // Scaling y to 0 hides the cleared popup visually but leaves it active.
                iTween.ScaleTo(this.popupLevelCleared, iTween.Hash("y", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
                this.popupLevelsEnd.SetActive(true);
                iTween.ScaleTo(this.popupLevelsEnd, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
            } else if (carselection.selectedCar == 4 && levelselection.selectedLevel == CommonFunctions.totalLevels-1) {
                Debug.Log("Total Level:" + levelselection.selectedLevel);
                iTween.ScaleTo(this.popupLevelCleared, iTween.Hash("y", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
                this.popupGameEnd.SetActive(true);
                iTween.ScaleTo(this.popupGameEnd, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
            }
        }
    }
    private void doAnim(GameObject obj) {
        obj.SetActive(false);
    }
    /// <summary>
    /// isGameStopped makes this run only once, even if more than one failure trigger fires.
    /// </summary>
    public void showLevelFailed() {
        if (isGameStopped)
            return;
        isGameStopped = true;
        objControls.stopWatch.Stop();
        objControls.AllSoundOFF();
        allBtns.SetActive(true);
        // The popup is activated before the GameObject.Find calls below, because Find only returns
        // active objects.
        popupLevelFailed.SetActive(true);
        LvlFail.Play();
        iTween.ScaleTo(popupLevelFailed, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
        // A failed run scores 0, and the stored total is displayed unchanged.
        GameObject.Find("popuplevelfailed/bg_data/lblScore").GetComponent<TextMesh>().text = "Level Score\n 0";
        GameObject.Find("popuplevelfailed/bg_data/lblTotalScore").GetComponent<TextMesh>().text = "Total Score\n" + PlayerPrefs.GetInt("totalscore");
        GameObject.Find("popuplevelfailed/bg_data/lblTime").GetComponent<TextMesh>().text = "Time - " + objControls.dispTime.text;
        AdmobCall.instance.ShowInterstitialAd();
    }
    /// <summary>
    /// isGameStopped is set before the isTruckUnlocked check, so a second call returns at the first
    /// guard.
    /// </summary>
    public void showUnlockTruck(int trucknum) {
        if (isGameStopped)
            return;
        isGameStopped = true;
        if (isTruckUnlocked)
            return;
        // The truck is unlocked only if its dictionary entry reads "yes"; an already unlocked
        // truck goes straight to the level-cleared result.
        if (CommonFunctions.getGameDictionaryData("playertruck" + trucknum + "locked") == "yes" && !isTruckUnlocked) {
            CommonFunctions.changeGameDictionary("playertruck" + trucknum + "locked", "no");
            tmUnlockTruckMsg.text = "congratulations!\nYou have\nunlocked a new\ntruck\n" + CommonFunctions.getGameDictionaryData("playertruck" + trucknum + "name");
            isTruckUnlocked = true;
            popupUnlockTruck.SetActive(true);
            iTween.ScaleTo(popupUnlockTruck, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
            objControls.AllSoundOFF();
        } else {
            showLevelCleared();
        }
    }
    /// <summary>
    /// This method has no isGameStopped guard of its own, because the unlock path sets that flag
    /// before calling it.
    /// </summary>
    public void showLevelCleared() {
        // A timeScale of 0 freezes the simulation; the popup tweens still run because they pass
        // ignoretimescale.
        Time.timeScale=0;
        isGameStopped = true;
        objControls.stopWatch.Stop();
        objControls.AllSoundOFF();
        // int.Parse throws if the stored time or score text is not a whole number.
        var levelTime = int.Parse(CommonFunctions.getGameDictionaryData("level" + levelselection.selectedLevel + "time"));
        // Vehicle index 0 adds 2 s and no points, while index 4 adds 10 s and 800 points; any
        // other index adds nothing. The run time is truncated to whole seconds, so 65.9 s counts
        // as 65.
        var levelScore = int.Parse(CommonFunctions.getGameDictionaryData("level" + levelselection.selectedLevel + "score"));
        //timebonus
        if (carselection.selectedCar == 0)
            levelTime += 2;
        else if (carselection.selectedCar == 1) {
            levelTime += 4;
            levelScore += 100;
        } else if (carselection.selectedCar == 2) {
            levelTime += 6;
            levelScore += 200;
        } else if (carselection.selectedCar == 3) {
            levelTime += 8;
            levelScore += 400;
        } else if (carselection.selectedCar == 4) {
            levelTime += 10;
            levelScore += 800;
        }
        int totalScore;
        // A run of levelTime seconds or more scores levelScore; a faster run adds a bonus that grows
        // as it beats the time by 5%, 10% and 15%. For example, truck 2 on a level stored as 60 s and
        // 500 points gives 66 s and 700. A 70 s run scores 700, and a 50 s run scores 700 + 595 = 1295.
        if ((int)objControls.tsTotalTime.TotalSeconds >= levelTime)
            totalScore = levelScore;
        else if ((int)objControls.tsTotalTime.TotalSeconds < levelTime - (int)(levelTime * 0.15f))
            totalScore = levelScore + (int)(levelScore * 0.85f);
        else if ((int)objControls.tsTotalTime.TotalSeconds < levelTime - (int)(levelTime * 0.10f))
            totalScore = levelScore + (int)(levelScore * 0.75f);
        else if ((int)objControls.tsTotalTime.TotalSeconds < levelTime - (int)(levelTime * 0.05f))
            totalScore = levelScore + (int)(levelScore * 0.65f);
        else
            totalScore = levelScore + (int)(levelScore * 0.25f);
        // The total grows on every clear, including replays of a level already beaten.
        if (!PlayerPrefs.HasKey("totalscore")) {
            PlayerPrefs.SetInt("totalscore", totalScore);
        } else {
            PlayerPrefs.SetInt("totalscore", PlayerPrefs.GetInt("totalscore") + totalScore);
        }
        // The leaderboard receives the cumulative total, not this run's score.
        reportScore = PlayerPrefs.GetInt("totalscore");
        leaderboardID = CommonFunctions.gpHighScoresId;
        // The score is reported only on Android, and the callback logs the result and nothing
        // more.
        if (Application.platform == RuntimePlatform.Android) {
            Social.ReportScore(reportScore, leaderboardID, success => {
                Debug.Log(success ? "Reported score successfully" : "Failed to report score");
            });
        }
        // allBtns is hidden on a clear, but the failed path shows it.
        allBtns.SetActive(false);
        // Only the current vehicle's lock on the next level is cleared; for example, clearing
        // level 3 with vehicle 2 unlocks "level4player2locked".
        if (levelselection.selectedLevel < CommonFunctions.totalLevels-1 && CommonFunctions.getGameDictionaryData("level" + (levelselection.selectedLevel + 1) + "player" + carselection.selectedCar + "locked") == "yes") {
            CommonFunctions.changeGameDictionary("level" + (levelselection.selectedLevel + 1) + "player" + carselection.selectedCar + "locked", "no");
        }
        // The popup is activated before the label lookups below, because GameObject.Find skips
        // inactive objects.
        popupLevelCleared.SetActive(true);
        LvlCmptd.Play();
        GameObject.Find("popuplevelcleared/bg_data/lblScore").GetComponent<TextMesh>().text = "Level Score\n" + totalScore.ToString();
        GameObject.Find("popuplevelcleared/bg_data/lblTotalScore").GetComponent<TextMesh>().text = "Total Score\n" + reportScore.ToString();
        GameObject.Find("popuplevelcleared/bg_data/lblTime").GetComponent<TextMesh>().text = "Time - " + objControls.dispTime.text;
        iTween.ScaleTo(popupLevelCleared, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
        AdmobCall.instance.ShowInterstitialAd();
    }
}
