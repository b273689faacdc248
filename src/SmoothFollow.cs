using UnityEngine;

//Smooth Follow Class
//Moves its camera towards a point behind and above the target and turns it to face the target.

public class SmoothFollow : MonoBehaviour {
	public static Transform target;
	public float distance = 10f;
	public float height = 5f;
	public float damping = 3f;
	
	void LateUpdate() {
		if (target == null) {
			return;
		}
		Vector3 wantedPosition = target.position - target.forward * distance + Vector3.up * height;
		transform.position = Vector3.Lerp(transform.position, wantedPosition, damping * Time.deltaTime);
		transform.LookAt(target);
	}
}
