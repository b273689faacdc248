using UnityEngine;

//Car Class
//Drives the truck it sits on from the controls' flags, the gear and the steering wheel. There is no wheel physics: the truck's own transform is moved on scaled time.

public class Car : MonoBehaviour {
	public float motorInput;//1 forward, -1 reverse, 0 off
	public float motorSpeed;//speed without its direction
	public float acceleration = 4f;
	public float brakeForce = 12f;
	public float rollingDrag = 1.5f;
	public float maxSpeed = 20f;
	public float maxReverseSpeed = 6f;
	public float turnRate = 20f;//degrees a second at full speed, for each step of sensitivity
	
	controls objControls;
	SteeringControl objSteering;
	float speed;//along the truck's forward, negative in reverse
	
	void Start() {
		objControls = GameObject.Find("controlsUI").GetComponent<controls>();
		objSteering = objControls.trSteering.GetComponent<SteeringControl>();
	}
	
	void Update() {
		// Once the level has ended the truck only rolls to a stop.
		if (objControls.isAccelerate && !gameplay.isGameStopped) {
			motorInput = controls.isGearFwd ? 1 : -1;
			speed = Mathf.Clamp(speed + motorInput * acceleration * Time.deltaTime, -maxReverseSpeed, maxSpeed);
		} else {
			speed = Mathf.MoveTowards(speed, 0, (objControls.isBrake ? brakeForce : rollingDrag) * Time.deltaTime);
		}
		motorSpeed = Mathf.Abs(speed);
		
		float steer = 0;
		if (objControls.isTurnLeft) {
			steer = -1;
		} else if (objControls.isTurnRight) {
			steer = 1;
		} else if (objSteering.gameObject.activeInHierarchy) {
			steer = objSteering.steeringValue;
		}
		float turn = steer * objControls.steeringSensitivityValue * turnRate * (speed / maxSpeed) * Time.deltaTime;
		transform.rotation = Quaternion.Euler(0, transform.rotation.eulerAngles.y + turn, 0);
		transform.position = transform.position + transform.forward * (speed * Time.deltaTime);
	}
	
	void OnCollisionEnter(Collision collision) {
		gameplay.Instance.showLevelFailed();
	}
	
	void OnTriggerEnter(Collider other) {
		if (other.gameObject != gameplay.Instance.finishPos) {
			return;
		}
		// Finishing the last level with trucks 0 to 3 unlocks the next truck; otherwise the current,
		// already unlocked truck is passed, which goes straight to the cleared screen.
		int truck = carselection.selectedCar;
		if (levelselection.selectedLevel == CommonFunctions.totalLevels - 1 && truck <= 3) {
			truck++;
		}
		gameplay.Instance.showUnlockTruck(truck);
	}
}
