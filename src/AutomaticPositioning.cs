using UnityEngine;

//Automatic Positioning Class
//The button layouts are made for a 4:3 screen. SetPos keeps a button's gap to the nearer screen side on wider or narrower screens.

public class AutomaticPositioning : MonoBehaviour {
	const float layoutAspect = 4f / 3f;
	
	public void SetPos() {
		Camera camGUI = GameObject.Find("camGUI").GetComponent<Camera>();
		// The half width seen by the orthographic camera grows by this much over the 4:3 layout.
		float shift = camGUI.orthographicSize * (camGUI.aspect - layoutAspect);
		Vector3 pos = transform.localPosition;
		if (pos.x > 0) {
			pos.x += shift;
		} else if (pos.x < 0) {
			pos.x -= shift;
		}
		transform.localPosition = pos;
	}
}
