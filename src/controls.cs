/*
 * Runs the in-level HUD. Touch events from two collider sets reach the driving and popup handlers,
 * which set the steering/throttle flags and handle pause, scene loads, camera and gear switching,
 * and settings. Update reads the arrow keys and drives a stopwatch-based level clock, the engine
 * pitch and idle detection, which reveals a reset button. Control layout, side, steering
 * sensitivity and sound are persisted in PlayerPrefs and applied by setControls and checkSound.
 * Pausing through btnPause or through the application losing focus sets gameplay.isPaused,
 * disables the driving colliders, sets Time.timeScale to 0 and silences audio; btnContinue undoes
 * this.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Diagnostics;

public class controls : MonoBehaviour {
	/// <summary>
	/// Minutes and seconds, each padded to two digits: 125 000 ms of play shows "02:05".
	/// </summary>
	const string strTIME = "{0:D2}:{1:D2}";
	/// <summary>
	/// Counts real time, so Time.timeScale = 0 does not halt it; it is stopped explicitly on pause
	/// and on application pause, and started on the first acceleration.
	/// </summary>
	public Stopwatch stopWatch	= new Stopwatch();
	/// <summary>
	/// allColliders feed processButtonsDown/Up and popupColliders feed popupButtonsDown/Up;
	/// EnableColliders turns allColliders off while the settings popup is up.
	/// </summary>
	public ObserverCollider[] allColliders;
	public ObserverCollider[] popupColliders;
	
	/// <summary>
	/// Set by the touch handlers and arrow keys; pressing accelerate clears brake and vice versa,
	/// and pressing one turn button clears the other.
	/// </summary>
	public bool isTurnLeft, isTurnRight, isAccelerate, isBrake;
	public Transform trAcc, trBrake, trLeft, trRight, trSteering, trGear, trSensitivityBar;
	/// <summary>
	/// Filled by GetComponentsInChildren, which puts the bar's own transform at index 0, so
	/// sensitivity segments start at index 1.
	/// </summary>
	Transform[] trSensitivity;
	
	public GameObject popupSettings, popupLoading;
	
	SteeringControl objStrControl;
	public float steeringSensitivityValue;
	
	public Material[] arrMats;
	float controlYPOS					= -1.8f;
	/// <summary>
	/// Moves in steps of 0.5, and each step lights one bar segment, so the number of lit segments
	/// is cntSensitivity*2; 2.5 lights five.
	/// </summary>
	float cntSensitivity;
	
	/// <summary>
	/// Mirrors "GameSound" == 1 and is flipped by btnSound.
	/// </summary>
	bool blnSound						= false;
	
	Car objCar;
	/// <summary>
	/// Static, so it outlives a scene reload; Awake sets it back to forward (true) on every load.
	/// </summary>
	public static bool isGearFwd		= true;
	
	public Camera camGUI, camMain, camTop, camReverse;
	
	//audio
	public AudioSource auGear, auBreak, auTruckReverse, auTruckHorn, auButton, auCollisionM, auCollisionW;
	public AudioSource[] auInd;
	
	public TextMesh dispTime, dispLevel;
	
	/// <summary>
	/// Set after 10 s of standing idle and cleared by the next acceleration, which also hides
	/// goResetBtn.
	/// </summary>
	static bool isPlayerStuck;
	/// <summary>
	/// Seconds spent below 0.1 motorSpeed without accelerating since the game started.
	/// </summary>
	float idleTime;
	public GameObject goResetBtn;
		
	void Awake() {
		
		// Defaults are layout 2 (accelerator, brake and steering wheel) and side 0 (accelerator
		// and brake at positive x).
		if (!PlayerPrefs.HasKey("GameControl")) {
			PlayerPrefs.SetInt("GameControl", 2);
		}
		
		if (!PlayerPrefs.HasKey("GameControlSide")) {
			PlayerPrefs.SetInt("GameControlSide",0);
		}
		
		// trSteering must carry a SteeringControl, because setControls calls InitializeSteering on
		// it.
		objStrControl = trSteering.GetComponent<SteeringControl>();
		
		print("Selected Car No__" + carselection.selectedCar);
		// The car is looked up by name, so selected car 2 needs a GameObject named "Player2"; if
		// none exists, Find returns null and GetComponent throws.
		objCar			= GameObject.Find("Player" + carselection.selectedCar).GetComponent<Car>();
		isGearFwd		= true;
		
		isLoading = false;
		// isGameStart is static, so it is reset here to keep idle detection and the clock off
		// until the first acceleration in the new scene.
		isGameStart = false;
		
		// The default of 2.5 means five lit segments.
		if(!PlayerPrefs.HasKey("SteeringSensitivity")) {
			PlayerPrefs.SetFloat("SteeringSensitivity",2.5f);
		}
		cntSensitivity	= PlayerPrefs.GetFloat("SteeringSensitivity");
		steeringSensitivityValue = cntSensitivity;
		// If the GameSound key is missing, GetInt returns 0, so sound starts muted.
		checkSound();
		
		cntSensitivity	= PlayerPrefs.GetFloat("SteeringSensitivity");
	
		dispTime.text	= "00:00";
		
		// Shown 1-based: selectedLevel 0 displays "LEVEL: 1".
		dispLevel.text = "LEVEL: " + (levelselection.selectedLevel + 1).ToString ();
		
		// The horn first plays after 10 s and then every 120 s; PlayTruckHorn skips it while
		// paused or stopped.
		InvokeRepeating("PlayTruckHorn", 10f, 120f);
		StartCoroutine ("PlayIndustrialAmbiance");
	}
	
	/// <summary>
	/// The waits add up, so the four ambient sources start at 2, 5, 9 and 14 s; auInd needs at
	/// least four entries.
	/// </summary>
	IEnumerator PlayIndustrialAmbiance() {
		
		yield return new WaitForSeconds(2f);
		auInd[0].Play ();
		yield return new WaitForSeconds(3f);
		auInd[1].Play ();
		yield return new WaitForSeconds(4f);
		auInd[2].Play ();
		yield return new WaitForSeconds(5f);
		auInd[3].Play ();
	}
	
	void PlayTruckHorn() {
		
		if (gameplay.isPaused || gameplay.isGameStopped) {
			return;
		}
		
		auTruckHorn.Play ();
	}

	/// <summary>
	/// Subscribes the touch handlers, then applies the stored layout.
	/// </summary>
	void Start () {
		//init input listeners
		foreach(ObserverCollider _touch in allColliders)
		{
			_touch.TouchDown 					+= processButtonsDown;
			_touch.TouchUp						+= processButtonsUp;
		}
		
		foreach(ObserverCollider _touch in popupColliders)
		{
			_touch.TouchDown 					+= popupButtonsDown;
			_touch.TouchUp						+= popupButtonsUp;
		}
		
		setControls();
	}
	
	bool isLoading;
	static bool isGameStart						= false;
	public TimeSpan tsTotalTime;
	double 			totalTime;
	
	void Update () {
		
		// This early return freezes the clock, keyboard input, engine pitch and idle timer
		// together while paused, stopped or loading.
		if (gameplay.isPaused || gameplay.isGameStopped || isLoading) {
			return;
		} else {
			// 125 000 ms elapsed gives a TimeSpan with Minutes 2 and Seconds 5.
			tsTotalTime 	= TimeSpan.FromMilliseconds(stopWatch.Elapsed.TotalMilliseconds - totalTime);
			dispTime.text 	= string.Format(strTIME, tsTotalTime.Minutes, tsTotalTime.Seconds);
		}
		
		// Because this is an else-if chain, at most one arrow-key transition is handled per frame.
		if (Input.GetKeyDown(KeyCode.UpArrow))
		{
			// Releasing all Rigidbody constraints lets the car move even if it was frozen before.
			objCar.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			
			isAccelerate	= true;
			isBrake 		= false;
		}
		else if (Input.GetKeyUp(KeyCode.UpArrow))
		{
			isAccelerate 	= false;
			// Letting go zeroes motorInput so the car stops being driven.
			objCar.motorInput	= 0;
		}
		else if (Input.GetKeyDown(KeyCode.DownArrow))
		{
			objCar.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
			
			isBrake 		= true;
			isAccelerate 	= false;
		}
		else if (Input.GetKeyUp(KeyCode.DownArrow))
		{
			isBrake 		= false;
			objCar.motorInput	= 0;
		}
		
		if (isAccelerate) {
			
			// The first acceleration marks the start, which enables idle detection and starts the
			// stopwatch below.
			if (!isGameStart) {
				isGameStart	= true;
			}
			
			if (isPlayerStuck) {
				isPlayerStuck 				= false;
				goResetBtn.SetActive (false);
				
				idleTime					= 0f;
			}
			
			// The engine loop only starts when GameSound is 1.
			if (!objCar.GetComponent<AudioSource>().isPlaying && PlayerPrefs.GetInt("GameSound") == 1) {
				objCar.GetComponent<AudioSource>().Play();
			}
			
			if(!stopWatch.IsRunning) {
				stopWatch.Start();
			}
			
			// pitch code
			if (objCar.GetComponent<AudioSource>().pitch < 1.6f) {
				objCar.GetComponent<AudioSource>().pitch = objCar.GetComponent<AudioSource>().pitch + 0.01f;
			}
		
		} else if (!isAccelerate || !isBrake) {
			if (objCar.GetComponent<AudioSource>().pitch > 0.7f) {
				objCar.GetComponent<AudioSource>().pitch = objCar.GetComponent<AudioSource>().pitch - 0.01f;
			}
		}
		
		// After the game has started, standing idle for 10 s shows the reset button.
		if (isGameStart && !isAccelerate && objCar.motorSpeed < 0.1f) {
			// Any acceleration or speed of 0.1 or more resets the count, so the button needs 10
			// continuous idle seconds.
			idleTime += Time.deltaTime;
			// The !isPlayerStuck check activates the button only once per idle spell.
			if (idleTime >= 10f && !isPlayerStuck) {
				isPlayerStuck = true;
				goResetBtn.SetActive(true);
			}
		} else {
			idleTime = 0f;
		}
	}
	
	/// <summary>
	/// Every popup press clicks unless a scene load has begun.
	/// </summary>
	public void popupButtonsDown(ObserverTouch source) {
		if (isLoading) {
			return;
		}
		auButton.Play ();
	}
	
	public void popupButtonsUp(ObserverTouch source) {
		// Popup buttons are told apart only by their collider GameObject's name.
		string name = source.TouchCollider.name;
		if (isLoading) {
			return;
		}
		
		if (name == "btnContinue") {
			EnableColliders(true, allColliders);
			gameplay.isPaused 		= false;
			Time.timeScale 			= 1.0f;
			
			if (PlayerPrefs.GetInt("GameSound") == 1) {
				AllSoundOn();
			}
			
			// Restarts the real-time clock stopped on pause once the game has started; without this
			// the level time freezes after the first pause.
			if (isGameStart) {
				stopWatch.Start();
			}
			gameplay.isPaused		= false;
			
			// Brings back the unlock popup that OnApplicationFocus shrank to zero height.
			if(gameplay.isTruckUnlocked) {
				iTween.ScaleTo(gameplay.Instance.popupUnlockTruck, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
				gameplay.Instance.popupUnlockTruck.SetActive(true);
			}
			
			// The popup shrinks to zero height over 0.2 real seconds; oncomplete then calls doAnim
			// on this GameObject to deactivate it.
			iTween.ScaleTo(popupSettings, iTween.Hash("y", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true, "oncomplete","doAnim","oncompleteparams",popupSettings,"oncompletetarget", gameObject));
		}
		else if (name == "btnRestart") {
			// isLoading blocks further popup input and stops Update until the new scene replaces
			// this one.
			isLoading				= true;
			popupSettings.SetActive(false);
			popupLoading.SetActive (true);
			AllSoundOFF();
			
			Application.LoadLevel ("gameplay");
		}
		else if (name == "btnHome") {
			isLoading				= true;
			popupSettings.SetActive(false);
			popupLoading.SetActive (true);
			AllSoundOFF();
			
			Application.LoadLevel ("menu");
		}
		
		else if (name == "btnLevels") {
			isLoading				= true;
			popupSettings.SetActive(false);
			popupLoading.SetActive (true);
			AllSoundOFF();
			
			Application.LoadLevel ("levelsel");
		}
		
		else if (name == "btnControl0") {
			// Each layout or side choice is saved first, so setControls reads the new value when
			// it rebuilds positions and highlights.
			PlayerPrefs.SetInt("GameControl",0);
			setControls();
		}
		else if (name == "btnControl1") {
			PlayerPrefs.SetInt("GameControl",1);
			setControls();
		}
		else if (name == "btnControl2") {
			PlayerPrefs.SetInt("GameControl",2);
			setControls();
		}
		
		else if (name == "btnSide0") {
			PlayerPrefs.SetInt("GameControlSide",0);
			setControls();
		}
		else if (name == "btnSide1") {
			PlayerPrefs.SetInt("GameControlSide",1);
			setControls();
		}
		
		else if (name == "btnsensitivityplus") {
			// The plus button with cnt 2.5 checks 5 < segment count; if so, it lights segment 6
			// and cnt becomes 3. With N segments the ceiling is cnt = N/2. Inactive children are
			// not counted here.
			trSensitivity		= trSensitivityBar.GetComponentsInChildren<Transform>();
			if (cntSensitivity*2 < trSensitivity.Length-1) {
				setOrangeColor(trSensitivity[((int)(cntSensitivity*2))+1].gameObject);
				
				cntSensitivity += 0.5f;
				PlayerPrefs.SetFloat("SteeringSensitivity",cntSensitivity);
			}
			
			steeringSensitivityValue = cntSensitivity;
		}
		else if (name == "btnsensitivityminus") {
			trSensitivity		= trSensitivityBar.GetComponentsInChildren<Transform>();
			// The current top segment (cnt*2) is whitened before decrementing: 3 whitens segment 6
			// and becomes 2.5. Values stop at 0.
			if (cntSensitivity > 0) {
			setWhiteColor(trSensitivity[(int)(cntSensitivity*2)].gameObject);
				cntSensitivity -= 0.5f;
				PlayerPrefs.SetFloat("SteeringSensitivity",cntSensitivity);
			}
			
			steeringSensitivityValue = cntSensitivity;
		}
		
		else if (name == "btnSound") {
			if (blnSound) {
				// Uses the same icon materials as checkSound: arrMats[9] when muted, arrMats[8]
				// when sound is on.
				popupSettings.transform.FindChild("btnSound/imgsound").GetComponent<Renderer>().material = arrMats[9];
				blnSound 					= false;
				AudioListener.volume 		= 0.0f;
				PlayerPrefs.SetInt("GameSound",0);
			} else {
				AudioListener.volume 		= 1.0f;
				blnSound 					= true;
				popupSettings.transform.FindChild("btnSound/imgsound").GetComponent<Renderer>().material = arrMats[8];
				PlayerPrefs.SetInt("GameSound",1);
			}
		}
	}
	
	/// <summary>
	/// Press handler for held driving buttons: it squashes the button's scale and sets the matching
	/// flags.
	/// </summary>
	public void processButtonsDown(ObserverTouch source) {
		string name				= source.TouchCollider.name;
		
		GameObject scaleObj 	= source.TouchCollider.gameObject;
		Transform trTouch       = source.TouchCollider.transform;
		
		if (gameplay.isGameStopped || gameplay.isPaused) {
			return;
		} else {
			if (name == "btnLeft") {
				scaleAnim(scaleObj, new Vector3(0.9f,0.9f,1), 1f);
				isTurnLeft 		= true;
				isTurnRight 	= false;
			}
			else if(name == "btnRight") {
				scaleAnim(scaleObj, new Vector3(0.9f,0.9f,1), 1f);
				isTurnRight 	= true;
				isTurnLeft 		= false;
			}
			else if(name == "btnAccelerate") {
				// Accelerator and brake animate their height only, keeping x and z; their release
				// heights (1.2 and 0.64) are set in processButtonsUp.
				scaleAnim(scaleObj, new Vector3(trTouch.localScale.x,0.9f,trTouch.localScale.z), 3f);
				
				objCar.transform.GetComponent<Rigidbody>().constraints = RigidbodyConstraints.None;
				
				isAccelerate	= true;
				isBrake 		= false;
	
			}
			else if(name == "btnBrake") {
				scaleAnim(scaleObj, new Vector3(trTouch.localScale.x,0.5f,trTouch.localScale.z), 3f);
				isBrake 		= true;
				isAccelerate 	= false;
				
				// The brake sound plays only when braking above motorSpeed 10.
				if (objCar.motorSpeed > 10) {
					auBreak.Play();
				}
			}
		}
	}
	
	/// <summary>
	/// Release handler: it restores held buttons and fires the one-shot buttons (pause, camera,
	/// gear, restart).
	/// </summary>
	public void processButtonsUp(ObserverTouch source) {
		string name 			= source.TouchCollider.name;
		
		GameObject scaleObj 	= source.TouchCollider.gameObject;
		Transform trTouch       = source.TouchCollider.transform;
		
		if (gameplay.isGameStopped || gameplay.isPaused) {
			return;
		} else {
			if (name == "btnLeft") {
				scaleAnim(scaleObj, new Vector3(1,1,1), 1f);
				isTurnLeft 		= false;
			}
			else if(name == "btnRight") {
				scaleAnim(scaleObj, new Vector3(1,1,1), 1f);
				isTurnRight 	= false;
			}
			else if(name == "btnAccelerate") {
				scaleAnim(scaleObj, new Vector3(trTouch.localScale.x,1.2f,trTouch.localScale.z), 3f);
				isAccelerate 	= false;
				objCar.motorInput = 0;
			}
			else if(name == "btnBrake") {
				scaleAnim(scaleObj, new Vector3(trTouch.localScale.x,0.64f,trTouch.localScale.z), 3f);
				isBrake 		= false;
				objCar.motorInput = 0;
			}
			else if(name == "btnPause") {
				auButton.Play ();
				
				gameplay.isPaused	= true;
				EnableColliders(false, allColliders);
				// The popup is activated before its tween, and ignoretimescale is required because
				// timeScale drops to 0 a few lines below.
				popupSettings.SetActive (true);
				
				iTween.ScaleTo(popupSettings, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
				
				objCar.motorInput 		= 0f;
				
				// Includes inactive segments; lights indices 1..cnt*2, so 2.5 lights segments 1
				// through 5. Segments above that are not whitened.
				trSensitivity			= trSensitivityBar.GetComponentsInChildren<Transform>(true);
				for(int i=1; i <= cntSensitivity * 2; i++) {
					setOrangeColor(trSensitivity[i].gameObject);
				}
				steeringSensitivityValue = cntSensitivity;
				
				Time.timeScale 			= 0f;
				
				if (PlayerPrefs.GetInt("GameSound") == 1) {
					AllSoundOFF();
				}
				
				// The stopwatch runs on real time, so timeScale = 0 alone would not stop the
				// clock.
				stopWatch.Stop();
			}
			
			else if(name == "btnCamera") {
				auButton.Play ();
				
				if(camMain.isActiveAndEnabled) {
					
					// Selected car indices outside 0–4 leave the height at 0, which puts the top
					// camera at z 0.
					float camHeight 				= 0;
					switch (carselection.selectedCar) {
						case 0:
							camHeight 				= 3.5f;
							break;
						case 1:
							camHeight 				= 3.5f;
							break;
						case 2:
							camHeight 				= 4f;
							break;
						case 3:
							camHeight 				= 5f;
							break;
						case 4:
							camHeight 				= 6f;
							break;
					}
					Vector3 camPos 					= camTop.transform.localPosition;
					camPos.z 						= camHeight;
					camTop.transform.localPosition 	= camPos;
					
					camMain.enabled					= false;
					camTop.enabled					= true;
				} else {
					camMain.enabled					= true;
					camTop.enabled					= false;

				}
			}
			
			else if(name == "btnGearBox") {
				auGear.Play ();
			
				// In reverse, camReverse replaces camMain and is placed by car index; an index
				// above 4 keeps its last position.
				if(isGearFwd) {
					isGearFwd						= false;
					
					auTruckReverse.Play();
					
					camReverse.enabled				= true;
					camMain.enabled					= false;
					
					//here we adjust the height according to the truck
					if(carselection.selectedCar == 0) {
						camReverse.transform.localPosition 	= new Vector3(0,6,11);
					} else if (carselection.selectedCar == 1) {
						camReverse.transform.localPosition 	= new Vector3(0,6,13);
					} else if (carselection.selectedCar == 2 || carselection.selectedCar == 3) {
						camReverse.transform.localPosition 	= new Vector3(0,6,15);
					} else if (carselection.selectedCar == 4) {
						camReverse.transform.localPosition 	= new Vector3(0,6,15.5f);
					}
					
				} else {
					isGearFwd						= true;
					
					auTruckReverse.Stop();
					
					camReverse.enabled				= false;
					camMain.enabled					= true;
				}
				
				// Runs after isGearFwd flips, so the gear button shows the new gear.
				setButtonMaterials("gear");
			}
			else if(name == "btnRestartGame") {
				isLoading				= true;
				popupLoading.SetActive (true);
				AllSoundOFF();
				
				Application.LoadLevel ("gameplay");
			}
		}
	}
	
	//scale animation
	void scaleAnim(GameObject scaleObject, Vector3 scaleSize, float scaleTime) {
		// Not marked ignoretimescale, so these button animations stall while timeScale is 0.
		iTween.ScaleTo(scaleObject, scaleSize, scaleTime);
	}
	
	void setOrangeColor(GameObject go) {
		// arrMats[4] is a lit segment and arrMats[5] an unlit one; the array also needs index 12
		// for setNavButton.
		go.GetComponent<Renderer>().material	= arrMats[4];
	}
	
	void setWhiteColor(GameObject go) {
		go.GetComponent<Renderer>().material	= arrMats[5];
	}
	
	void setButtonMaterials(string type) {
		// Resets all three layout markers to arrMats[1], then gives the chosen one arrMats[0]; the
		// two side markers swap arrMats[2] and arrMats[3]. A missing child path makes FindChild
		// return null and throws.
		if (type == "button") {
			for(int i=0; i<3; i++) {
				popupSettings.transform.FindChild("btnControl"+i+"/sel").GetComponent<Renderer>().material = arrMats[1];
			}
			popupSettings.transform.FindChild("btnControl"+PlayerPrefs.GetInt("GameControl")+"/sel").GetComponent<Renderer>().material = arrMats[0];
			if(PlayerPrefs.GetInt("GameControlSide") == 0) {
				popupSettings.transform.FindChild("btnSide0/sel").GetComponent<Renderer>().material	= arrMats[2];
				popupSettings.transform.FindChild("btnSide1/sel").GetComponent<Renderer>().material	= arrMats[3];
			} else {
				popupSettings.transform.FindChild("btnSide0/sel").GetComponent<Renderer>().material	= arrMats[3];
				popupSettings.transform.FindChild("btnSide1/sel").GetComponent<Renderer>().material	= arrMats[2];
			}
		}
		else if(type == "gear") {
			
			// arrMats[6] marks forward gear and arrMats[7] reverse.
			if (isGearFwd) {
				transform.FindChild("btnGearBox").GetComponent<Renderer>().material = arrMats[6];
			} else {
				transform.FindChild("btnGearBox").GetComponent<Renderer>().material = arrMats[7];
			}
		}
	}
	
	/// <summary>
	/// Side 0 puts accelerator, brake and gear at positive x; side 1 mirrors them. Layout 0 shows
	/// four buttons, 1 shows accelerator and brake, 2 adds the wheel. SetPos then runs on each
	/// shown control, followed by the highlights. A layout value outside 0–2 changes no active
	/// states.
	/// </summary>
	void setControls() {
		if(PlayerPrefs.GetInt("GameControlSide") == 0) {
			trGear.localPosition 							= new Vector3(3.26f, 0.7f, -5f);
			if(PlayerPrefs.GetInt("GameControl") == 0) {
				trAcc.gameObject.SetActive(true);
				trBrake.gameObject.SetActive(true);
				trLeft.gameObject.SetActive(true);
				trRight.gameObject.SetActive(true);
				trSteering.gameObject.SetActive(false);
				trAcc.localPosition 						= new Vector3(3.3f, controlYPOS, -5f);
				trBrake.localPosition 						= new Vector3(2, controlYPOS, -5f);
				trLeft.localPosition 						= new Vector3(-3.3f, controlYPOS, -5f);
				trRight.localPosition 						= new Vector3(-2, controlYPOS, -5f);
			} else if(PlayerPrefs.GetInt("GameControl") == 1) {
				trAcc.gameObject.SetActive(true);
				trBrake.gameObject.SetActive(true);
				trLeft.gameObject.SetActive(false);
				trRight.gameObject.SetActive(false);
				trSteering.gameObject.SetActive(false);
				trAcc.localPosition 						= new Vector3(3, controlYPOS, -5f);
				trBrake.localPosition 						= new Vector3(-3, controlYPOS, -5f);
			} else if(PlayerPrefs.GetInt("GameControl") == 2) {
				trAcc.gameObject.SetActive(true);
				trBrake.gameObject.SetActive(true);
				trLeft.gameObject.SetActive(false);
				trRight.gameObject.SetActive(false);
				trSteering.gameObject.SetActive(true);
				trAcc.localPosition 						= new Vector3(3.3f, controlYPOS, -5f);
				trBrake.localPosition 						= new Vector3(2, controlYPOS, -5f);
				trSteering.localPosition 					= new Vector3(-2.5f, controlYPOS, -5f);
				objStrControl.InitializeSteering();
			}
		} else {
			trGear.localPosition 							= new Vector3(-3.26f, 0.7f, -5f);
			if(PlayerPrefs.GetInt("GameControl") == 0) {
				trAcc.gameObject.SetActive(true);
				trBrake.gameObject.SetActive(true);
				trLeft.gameObject.SetActive(true);
				trRight.gameObject.SetActive(true);
				trSteering.gameObject.SetActive(false);
				trAcc.localPosition 						= new Vector3(-2, controlYPOS, -5f);
				trBrake.localPosition 						= new Vector3(-3.3f, controlYPOS, -5f);
				trLeft.localPosition 						= new Vector3(2, controlYPOS, -5f);
				trRight.localPosition 						= new Vector3(3.3f, controlYPOS, -5f);
			} else if(PlayerPrefs.GetInt("GameControl") == 1) {
				trAcc.gameObject.SetActive(true);
				trBrake.gameObject.SetActive(true);
				trLeft.gameObject.SetActive(false);
				trRight.gameObject.SetActive(false);
				trSteering.gameObject.SetActive(false);
				trAcc.localPosition 						= new Vector3(-3, controlYPOS, -5f);
				trBrake.localPosition 						= new Vector3(3, controlYPOS, -5f);
			} else if(PlayerPrefs.GetInt("GameControl") == 2) {
				trAcc.gameObject.SetActive(true);
				trBrake.gameObject.SetActive(true);
				trLeft.gameObject.SetActive(false);
				trRight.gameObject.SetActive(false);
				trSteering.gameObject.SetActive(true);
				trAcc.localPosition 						= new Vector3(-2, controlYPOS, -5f);
				trBrake.localPosition 						= new Vector3(-3.3f, controlYPOS, -5f);
				trSteering.localPosition 					= new Vector3(2.5f, controlYPOS, -5f);
			}
		}
		
		if(PlayerPrefs.GetInt("GameControl") == 0) {
			trLeft.GetComponent<AutomaticPositioning>().SetPos();
			trRight.GetComponent<AutomaticPositioning>().SetPos();
			trAcc.GetComponent<AutomaticPositioning>().SetPos();
			trBrake.GetComponent<AutomaticPositioning>().SetPos();
		} else if(PlayerPrefs.GetInt("GameControl") == 1) {
			trAcc.GetComponent<AutomaticPositioning>().SetPos();
			trBrake.GetComponent<AutomaticPositioning>().SetPos();
		} else if(PlayerPrefs.GetInt("GameControl") == 2) {
			trSteering.GetComponent<AutomaticPositioning>().SetPos();
			trAcc.GetComponent<AutomaticPositioning>().SetPos();
			trBrake.GetComponent<AutomaticPositioning>().SetPos();
			objStrControl.InitializeSteering();
		}
		
		trGear.GetComponent<AutomaticPositioning>().SetPos();
		setButtonMaterials("button");
	}
	
	public void EnableColliders(bool isEnable, ObserverCollider[] colliders) {
		foreach(ObserverCollider _touch in colliders)
		{
			// Each entry needs a Collider on its GameObject, or GetComponent returns null and this
			// line throws.
			_touch.GetComponent<Collider>().enabled 	= isEnable;
		}
	}
	
	void checkSound() {
		// Applies the stored sound choice to the global listener volume and to the popup icon.
		blnSound 	= PlayerPrefs.GetInt("GameSound") == 1?true:false;
		if(blnSound) {
			popupSettings.transform.FindChild("btnSound/imgsound").GetComponent<Renderer>().material = arrMats[8];
			AudioListener.volume 															= 1.0f;
		} else {
			popupSettings.transform.FindChild("btnSound/imgsound").GetComponent<Renderer>().material = arrMats[9];
			AudioListener.volume 															= 0.0f;
		}
	
	}
	
	void doAnim(GameObject obj) {
		// Target of the popup's shrink oncomplete; hides the popup after the animation ends.
		obj.SetActive(false);
	}
	
	void setNavButton(GameObject goObj, string downup) {
		// "down" uses arrMats[12] and "up" arrMats[11]; any other string changes nothing.
		if(downup == "down") {
			goObj.GetComponent<Renderer>().material 		= arrMats[12];
		} else if(downup == "up") {
			goObj.GetComponent<Renderer>().material 		= arrMats[11];
		}
	}
	
	/// <summary>
	/// Stops every source that AllSoundOn restarts, plus the brake sound; stopped sources replay
	/// from the start.
	/// </summary>
	public void AllSoundOFF() {
		//set the engine sound to off here
		
		objCar.GetComponent<AudioSource>().Stop();
		
		auBreak.Stop();
		auTruckReverse.Stop();
		
		auInd[0].Stop ();
		auInd[1].Stop ();
		auInd[2].Stop ();
		auInd[3].Stop ();
		
		auTruckHorn.Stop ();
	}
	
	public void AllSoundOn() {
		//set the engine sound to on here
		
		objCar.GetComponent<AudioSource>().Play();
		
		// On resume the horn plays at once and all four ambient loops restart together.
		auTruckHorn.Play ();
		
		auInd[0].Play ();
		auInd[1].Play ();
		auInd[2].Play ();
		auInd[3].Play ();
					
		if(auTruckReverse.isPlaying) {
			auBreak.Play();
		}

		// Reverse beeping resumes only while in reverse gear.
		if(!isGearFwd) {
			auTruckReverse.Play();
		}
	}
 
    /// <summary>
    /// Set when the application is paused and cleared on regaining focus, so the pause popup opens
    /// once per background spell.
    /// </summary>
    bool _isGamePause       = false;
    void OnApplicationPause(bool isGamePause)
    {
		if (isGamePause) {
			stopWatch.Stop();
			_isGamePause		= true;
		}
    }

    void OnApplicationFocus(bool isGameFocus)
    {
		// Repeats btnPause's steps and also shrinks the unlock popup; the stopwatch was already
		// stopped in OnApplicationPause. Nothing happens if the game is already stopped.
		if (isGameFocus && _isGamePause && !gameplay.isGameStopped) {
			gameplay.isPaused	= true;
			_isGamePause		= false;
			EnableColliders(false, allColliders);
			popupSettings.SetActive (true);
			
			iTween.ScaleTo(popupSettings, iTween.Hash("y", 1, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
			iTween.ScaleTo(gameplay.Instance.popupUnlockTruck, iTween.Hash("y", 0, "time", 0.2f, "easetype", iTween.EaseType.linear, "ignoretimescale", true));
			
			objCar.motorInput 		= 0f;
			
			trSensitivity			= trSensitivityBar.GetComponentsInChildren<Transform>(true);
			for(int i=1; i <= cntSensitivity * 2; i++) {
				setOrangeColor(trSensitivity[i].gameObject);
			}
			steeringSensitivityValue = cntSensitivity;
			
			Time.timeScale 			= 0f;
			
			if (PlayerPrefs.GetInt("GameSound") == 1) {
				AllSoundOFF();
			}
		}
    }
}
