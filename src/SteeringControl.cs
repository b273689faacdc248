using UnityEngine;

//Steering Control Class
//The on-screen steering wheel. It turns with the pointer's angle around its centre while held and returns straight when let go.

public class SteeringControl : MonoBehaviour {
	public float maxAngle = 90f;
	public float returnSpeed = 180f;//degrees a second back to straight
	public float steeringValue;//-1 full left to 1 full right, read by the truck
	
	Vector3 centre;
	float angle, angleAtPress, pointerAtPress;
	bool isHeld;
	
	/// <summary>
	/// Records where the wheel now is on screen and sets it straight; called after the wheel is moved or shown.
	/// </summary>
	public void InitializeSteering() {
		centre = GameObject.Find("camGUI").GetComponent<Camera>().WorldToScreenPoint(transform.position);
		isHeld = false;
		setAngle(0);
	}
	
	float pointerAngle() {
		Vector3 fromCentre = Input.mousePosition - centre;
		return Mathf.Atan2(fromCentre.x, fromCentre.y) * Mathf.Rad2Deg;
	}
	
	void setAngle(float value) {
		angle = Mathf.Clamp(value, -maxAngle, maxAngle);
		steeringValue = angle / maxAngle;
		transform.localRotation = Quaternion.Euler(0, 0, -angle);
	}
	
	void OnMouseDown() {
		isHeld = true;
		angleAtPress = angle;
		pointerAtPress = pointerAngle();
	}
	
	void OnMouseDrag() {
		setAngle(angleAtPress + pointerAngle() - pointerAtPress);
	}
	
	void OnMouseUp() {
		isHeld = false;
	}
	
	void Update() {
		if (!isHeld && angle != 0) {
			setAngle(Mathf.MoveTowards(angle, 0, returnSpeed * Time.deltaTime));
		}
	}
}
