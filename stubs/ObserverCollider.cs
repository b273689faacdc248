// Stand-in for the touch library's collider observer: it turns the engine's mouse messages on
// this object's collider into TouchDown and TouchUp events.
using UnityEngine;

public delegate void ObserverColliderTouchEventHandler(ObserverTouch source);

public class ObserverTouch {
	public Collider TouchCollider;
}

public class ObserverCollider : MonoBehaviour {
	public event ObserverColliderTouchEventHandler TouchDown;
	public event ObserverColliderTouchEventHandler TouchUp;

	void OnMouseDown() {
		if (TouchDown != null) TouchDown(new ObserverTouch { TouchCollider = GetComponent<Collider>() });
	}

	void OnMouseUp() {
		if (TouchUp != null) TouchUp(new ObserverTouch { TouchCollider = GetComponent<Collider>() });
	}
}
