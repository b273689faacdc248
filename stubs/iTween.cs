// Stand-in for the iTween animation library: MoveTo and ScaleTo run over "time" seconds (real
// time with "ignoretimescale"), then send "oncomplete" with "oncompleteparams" to
// "oncompletetarget". Only the arguments the game passes are read.
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Each call adds a component that eases the object's position, local position or local scale from
/// its value at launch toward the target, then removes itself.
/// </summary>
public class iTween : MonoBehaviour {
	public enum EaseType { easeInBack, linear }

	string type;
	Hashtable args;
	Vector3 from, to;
	float elapsed, time;
	bool isLocal, ignoreTimeScale;
	EaseType easeType;

	public static Hashtable Hash(params object[] args) {
		Hashtable hash = new Hashtable();
		for (int i = 0; i + 1 < args.Length; i += 2) {
			hash[args[i]] = args[i + 1];
		}
		return hash;
	}

	public static void MoveTo(GameObject target, Hashtable args) {
		Launch(target, "position", args);
	}

	public static void ScaleTo(GameObject target, Hashtable args) {
		Launch(target, "scale", args);
	}

	public static void ScaleTo(GameObject target, Vector3 scale, float time) {
		Launch(target, "scale", Hash("scale", scale, "time", time));
	}

	// A new tween replaces one of the same kind still running on the object.
	static void Launch(GameObject target, string type, Hashtable args) {
		foreach (iTween old in target.GetComponents<iTween>()) {
			if (old.type == type) Destroy(old);
		}
		iTween tween = target.AddComponent<iTween>();
		tween.type = type;
		tween.args = args;
		tween.isLocal = args["islocal"] is true;
		tween.ignoreTimeScale = args["ignoretimescale"] is true;
		// Without an ease type this stub moves linearly, unlike iTween, whose default is
		// easeOutExpo.
		tween.easeType = args["easetype"] is EaseType ease ? ease : EaseType.linear;
		tween.time = args.ContainsKey("time") ? Convert.ToSingle(args["time"]) : 1f;
		tween.from = tween.value;
		Vector3 to = args[type] is Vector3 v ? v : tween.from;
		if (args.ContainsKey("x")) to.x = Convert.ToSingle(args["x"]);
		if (args.ContainsKey("y")) to.y = Convert.ToSingle(args["y"]);
		if (args.ContainsKey("z")) to.z = Convert.ToSingle(args["z"]);
		tween.to = to;
	}

	Vector3 value {
		get { return type == "scale" ? transform.localScale : isLocal ? transform.localPosition : transform.position; }
		set {
			if (type == "scale") transform.localScale = value;
			else if (isLocal) transform.localPosition = value;
			else transform.position = value;
		}
	}

	void Update() {
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		float t = time > 0 ? Mathf.Clamp(elapsed / time, 0, 1) : 1;
		float eased = easeType == EaseType.easeInBack ? t * t * (2.70158f * t - 1.70158f) : t;
		value = t < 1 ? from + (to - from) * eased : to;
		if (t < 1) return;
		Destroy(this);
		if (args["oncomplete"] is string message) {
			((args["oncompletetarget"] as GameObject) ?? gameObject).SendMessage(message, args["oncompleteparams"]);
		}
	}
}
