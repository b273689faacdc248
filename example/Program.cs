using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Does the host's part that Unity does in the game: builds the scenes, runs frames and turns
/// typed commands, one a line, into touches, keys and physics contacts. Game time only moves on
/// "wait"; input comes between frames, as at the start of the next one.
/// </summary>
public static class Program {
	public static void Main() {
		Scenes.Register();
		Host.Load("menu");
		Console.WriteLine("scene menu; type commands, one a line");
		string line;
		while ((line = Console.ReadLine()) != null) {
			if (line.Trim().Length == 0) continue;
			Console.WriteLine("> " + line);
			var before = Snapshot(null);
			GameObject[] roots = Host.roots.ToArray();
			float timeScale = Time.timeScale;
			try {
				Run(line);
			} catch (Exception e) when (e is ArgumentException || e is FormatException) {
				Console.WriteLine("error: " + e.Message);
				continue;
			}
			if (line.Trim() != "prefs" && !line.TrimStart().StartsWith("show")) PrintChanges(before, roots, timeScale);
		}
	}

	/// <summary>Runs one typed command; a bad command, name or number throws ArgumentException or FormatException.</summary>
	public static void Run(string line) {
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		string arg = words.Length > 1 ? words[1] : null;
		switch (words[0]) {
			case "truck":
				int truck = int.Parse(arg);
				if (truck < 0 || truck > 4) throw new ArgumentException("trucks are 0 to 4");
				// The truck selection screen offers only unlocked trucks.
				if (CommonFunctions.getGameDictionaryData("playertruck" + truck + "locked") == "yes") throw new ArgumentException("truck " + truck + " is locked");
				carselection.selectedCar = truck;
				break;
			case "load": Host.Load(arg); break;
			case "tap":
				GameObject tapped = Active(arg);
				Host.MouseDown(tapped, Pointer(tapped));
				Host.MouseUp(tapped);
				break;
			case "down": Host.MouseDown(Active(arg), Pointer(Active(arg))); break;
			case "up": Host.MouseUp(Active(arg)); break;
			case "drag":
				// The pointer presses just above the centre, so a move sideways turns a wheel.
				float dx = float.Parse(words.ElementAtOrDefault(2), CultureInfo.InvariantCulture);
				Vector3 at = Pointer(Active(arg)) + new Vector3(0, 50, 0);
				Host.MouseDown(Active(arg), at);
				Host.MoveMouse(at + new Vector3(dx, 0, 0));
				break;
			case "key": Host.KeyDown(Key(arg)); break;
			case "keyup": Host.KeyUp(Key(arg)); break;
			case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
			case "finish": Active("Player" + carselection.selectedCar).SendMessage("OnTriggerEnter", Active("finishPos").GetComponent<Collider>()); break;
			case "crash": Active("Player" + carselection.selectedCar).SendMessage("OnCollisionEnter", new Collision()); break;
			case "background":
				Host.Broadcast("OnApplicationFocus", false);
				Host.Broadcast("OnApplicationPause", true);
				break;
			case "foreground":
				Host.Broadcast("OnApplicationPause", false);
				Host.Broadcast("OnApplicationFocus", true);
				break;
			case "show":
				Console.WriteLine("scene " + Application.loadedLevelName + ", time scale " + Time.timeScale);
				foreach (string shown in Snapshot(arg == null ? null : Active(arg)).Values) Console.WriteLine("  " + shown);
				break;
			case "prefs":
				foreach (var pref in Host.prefs) Console.WriteLine(FormattableString.Invariant($"  {pref.Key} = {pref.Value}"));
				break;
			default: throw new ArgumentException("unknown command " + words[0]);
		}
	}

	static GameObject Active(string name) => GameObject.Find(name ?? "") ?? throw new ArgumentException("no active object named " + name);

	static KeyCode Key(string name) => Enum.TryParse(name, out KeyCode key) ? key : throw new ArgumentException("keys are " + string.Join(", ", Enum.GetNames<KeyCode>()));

	/// <summary>Where the object is on screen, through the UI camera where the scene has one.</summary>
	static Vector3 Pointer(GameObject go) {
		GameObject camGUI = GameObject.Find("camGUI");
		return camGUI == null ? Vector3.zero : camGUI.GetComponent<Camera>().WorldToScreenPoint(go.transform.position);
	}

	/// <summary>Each active object under the root (the whole scene without one), by path, with its state.</summary>
	static SortedDictionary<string, string> Snapshot(GameObject root) {
		var shown = new SortedDictionary<string, string>(StringComparer.Ordinal);
		foreach (GameObject go in root == null ? Host.roots : new[] { root }) Describe(go.transform, go.name, shown);
		return shown;
	}

	static void Describe(Transform at, string path, SortedDictionary<string, string> shown) {
		if (!at.gameObject.activeInHierarchy) return;
		var state = new List<string> { path, "at " + at.localPosition, "scale " + at.localScale };
		if (at.localRotation.eulerAngles.ToString() != Vector3.zero.ToString()) state.Add("turned " + at.localRotation.eulerAngles);
		foreach (Component c in at.gameObject.GetComponents<Component>()) {
			if (c is TextMesh text) state.Add("text \"" + text.text.Replace("\n", "|") + "\"");
			if (c is Renderer renderer && renderer.material != null) state.Add("material " + renderer.material.name);
			if (c is Collider collider && !collider.enabled) state.Add("touch off");
			if (c is Camera camera) state.Add(camera.enabled ? "camera on" : "camera off");
			if (c is AudioSource audio && audio.isPlaying) state.Add("playing");
			if (c is AudioSource sound && sound.pitch != 1) state.Add(FormattableString.Invariant($"pitch {sound.pitch:0.##}"));
		}
		shown[path] = string.Join(" ", state);
		foreach (Transform child in at) Describe(child, path + "/" + child.name, shown);
	}

	/// <summary>Gone from view while its parent is still shown (or it is a root).</summary>
	static bool Hidden(string path, SortedDictionary<string, string> after) =>
		!after.ContainsKey(path) && (!path.Contains('/') || after.ContainsKey(path.Substring(0, path.LastIndexOf('/'))));

	static void PrintChanges(SortedDictionary<string, string> before, GameObject[] roots, float timeScale) {
		// A destroyed object compares equal to null: a scene was loaded.
		if (roots.Any(root => root == null)) {
			Console.WriteLine("  scene " + Application.loadedLevelName + " (show lists it)");
			return;
		}
		var after = Snapshot(null);
		var changes = after.Where(shown => !before.TryGetValue(shown.Key, out string was) || was != shown.Value).Select(shown => "  " + shown.Value)
			
			.Concat(before.Keys.Where(path => Hidden(path, after)).Select(path => "  " + path + " hidden")).ToList();
		if (Time.timeScale != timeScale) changes.Add("  time scale " + Time.timeScale);
		Console.WriteLine(changes.Count == 0 ? "  no change" : string.Join("\n", changes));
	}
}
