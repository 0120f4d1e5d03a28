using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using UnityEngine;

/// <summary>
/// Plays the game on the engine stand-in: starts a scene, turns the player's commands into input
/// and frames, and prints the screen.
/// </summary>
public class Session {

	public const float FramesPerSecond = 60;

	// The sound effects that a show has listed already.
	readonly HashSet<GameObject> listedSounds = new HashSet<GameObject>(ReferenceEqualityComparer.Instance);

	public Session(int width, int height, string scene) {
		EngineHost.Reset();
		Scenes.Register();
		EngineHost.SetScreen(width, height);
		Application.LoadLevel(scene);
		// The first scene loads at the end of the first frame; Loader picks the menu on the next.
		EngineHost.Frame();
		EngineHost.Frame();
	}

	/// <summary>
	/// Runs one command line; false once the player quits or the game does.
	/// </summary>
	public bool Run(string line) {
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if(words.Length == 0) {
			return true;
		}
		string rest = line.Trim().Substring(words[0].Length).Trim();
		try {
			switch(words[0]) {
				case "click":
					float x, y;
					if(words.Length == 3 && TryNumber(words[1], out x) && TryNumber(words[2], out y)) {
						Click(new Vector3(x, y, 0));
					}
					else {
						Click(rest);
					}
					break;
				case "drag":
					int split = rest.LastIndexOf(' ');
					Drag(rest.Substring(0, split), Number(rest.Substring(split + 1)));
					break;
				case "tilt":
					Tilt(Number(rest));
					break;
				case "wait":
					Wait(Number(rest));
					break;
				case "show":
					Console.Write(Show());
					break;
				case "quit":
					return false;
				default:
					Console.WriteLine("error: unknown command " + words[0]);
					break;
			}
		}
		catch(ArgumentException e) {
			Console.WriteLine("error: " + e.Message);
		}
		return !EngineHost.QuitRequested;
	}

	public void Click(string path) {
		Click(Camera.main.WorldToScreenPoint(EngineHost.ColliderCenter(ColliderOf(path))));
	}

	/// <summary>
	/// The left button goes down on one frame and up on the next.
	/// </summary>
	public void Click(Vector3 screenPoint) {
		EngineHost.MousePosition = screenPoint;
		EngineHost.MouseButton = true;
		EngineHost.Frame();
		EngineHost.MouseButton = false;
		EngineHost.Frame();
	}

	/// <summary>
	/// One finger goes down on the object, moves dy pixels over five frames and lifts.
	/// </summary>
	public void Drag(string path, float dy) {
		Vector2 start = Camera.main.WorldToScreenPoint(EngineHost.ColliderCenter(ColliderOf(path)));
		Touch(start, TouchPhase.Began);
		for(int i = 1; i <= 5; i++) {
			Touch(start + Vector2.up * (dy * i / 5), TouchPhase.Moved);
		}
		Touch(start + Vector2.up * dy, TouchPhase.Ended);
		EngineHost.Touches.Clear();
	}

	void Touch(Vector2 position, TouchPhase phase) {
		Touch touch = new Touch();
		touch.fingerId = 0;
		touch.position = position;
		touch.phase = phase;
		EngineHost.Touches.Clear();
		EngineHost.Touches.Add(touch);
		EngineHost.Frame();
	}

	public void Tilt(float x) {
		EngineHost.Acceleration = new Vector3(x, 0, 0);
	}

	/// <summary>
	/// Runs frames for that much game time, or until the game quits.
	/// </summary>
	public void Wait(float seconds) {
		int frames = Mathf.RoundToInt(seconds * FramesPerSecond);
		for(int i = 0; i < frames && !EngineHost.QuitRequested; i++) {
			EngineHost.Frame();
		}
	}

	/// <summary>
	/// An object by its path from a scene root; "name#2" is the third child of that name.
	/// </summary>
	public static GameObject Find(string path) {
		string[] names = path.Split('/');
		Transform found = null;
		IEnumerable<Transform> candidates = Roots();
		foreach(string part in names) {
			string name = part;
			int index = 0;
			int hash = part.LastIndexOf('#');
			if(hash > 0 && int.TryParse(part.Substring(hash + 1), out index)) {
				name = part.Substring(0, hash);
			}
			found = null;
			foreach(Transform candidate in candidates) {
				if(candidate.name == name && index-- == 0) {
					found = candidate;
					break;
				}
			}
			if(found == null) {
				throw new ArgumentException("no object " + path);
			}
			candidates = Children(found);
		}
		return found.gameObject;
	}

	static Component ColliderOf(string path) {
		Component collider = EngineHost.ColliderOf(Find(path));
		if(collider == null) {
			throw new ArgumentException("nothing to touch on " + path);
		}
		return collider;
	}

	static IEnumerable<Transform> Roots() {
		foreach(GameObject root in EngineHost.Roots) {
			yield return root.transform;
		}
	}

	static IEnumerable<Transform> Children(Transform parent) {
		for(int i = 0; i < parent.childCount; i++) {
			yield return parent.GetChild(i);
		}
	}

	/// <summary>
	/// The screen: each shown panel with its texts and sprites and its list's scroll, the music, the
	/// sounds started since the last show, and the level: the ninja and the platforms in view.
	/// </summary>
	public string Show() {
		StringBuilder screen = new StringBuilder();
		UIManager ui = (UIManager)UnityEngine.Object.FindObjectOfType(typeof(UIManager));
		foreach(Transform root in Roots()) {
			if(ui == null && root.gameObject.activeSelf) {
				Describe(root, root.name, screen);
			}
		}
		if(ui != null) {
			foreach(Transform panel in Children(ui.transform)) {
				if(panel.gameObject.activeSelf) {
					screen.AppendLine("panel " + panel.name);
					Describe(panel, panel.name, screen);
					Transform list = panel.Find("Scroll/Container");
					if(list != null) {
						screen.AppendLine(string.Format(CultureInfo.InvariantCulture, "  {0}/Scroll/Container y {1:0.00}", panel.name, list.localPosition.y));
					}
				}
			}
		}
		LoadAudioInStart music = (LoadAudioInStart)UnityEngine.Object.FindObjectOfType(typeof(LoadAudioInStart));
		if(music != null) {
			AudioSource source = music.GetComponent<AudioSource>();
			bool heard = source.isPlaying && !source.mute;
			screen.AppendLine("music " + (heard ? "heard: " + source.clip.name : "silent"));
		}
		List<string> sounds = new List<string>();
		foreach(GameObject root in EngineHost.Roots) {
			if(root.name.EndsWith("(Clone)") && root.GetComponent<AudioSource>() != null && listedSounds.Add(root)) {
				sounds.Add(root.name.Replace("(Clone)", ""));
			}
		}
		if(sounds.Count > 0) {
			screen.AppendLine("sounds " + string.Join(", ", sounds));
		}
		NinjaController ninja = (NinjaController)UnityEngine.Object.FindObjectOfType(typeof(NinjaController));
		GameManager game = (GameManager)UnityEngine.Object.FindObjectOfType(typeof(GameManager));
		if(ninja != null) {
			Vector3 position = ninja.transform.position;
			screen.Append(string.Format(CultureInfo.InvariantCulture, "ninja x {0:0.00} y {1:0.00}, camera y {2:0.00}, meters {3}, coins {4}",
				position.x, position.y, Camera.main.transform.position.y, game.CurrentMeters, game.CurrentCoins));
			if(ninja.transform.localScale.x < 0) {
				screen.Append(", facing left");
			}
			AnimatorStateInfo state = ninja.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0);
			foreach(string name in new string[] { "Jump", "End", "Strike", "Die" }) {
				if(state.IsName(name)) {
					screen.Append(", " + name);
				}
			}
			screen.AppendLine(ninja.TrailTemp != null ? ", rice trail" : "");
			Platforms(ninja.transform.parent.Find("Platform"), screen);
		}
		return screen.ToString();
	}

	/// <summary>
	/// The platforms in the camera's view and the next one below and above it, lowest first, with
	/// what stands on them.
	/// </summary>
	static void Platforms(Transform pivot, StringBuilder screen) {
		Camera camera = Camera.main;
		List<Transform> platforms = new List<Transform>(Children(pivot));
		platforms.Sort((a, b) => a.position.y.CompareTo(b.position.y));
		for(int i = 0; i < platforms.Count; i++) {
			Transform platform = platforms[i];
			Vector3 position = platform.position;
			if(i + 1 < platforms.Count && platforms[i + 1].position.y < camera.transform.position.y - camera.orthographicSize) {
				continue;
			}
			screen.Append(string.Format(CultureInfo.InvariantCulture, "platform x {0:0.00} y {1:0.00}", position.x, position.y));
			foreach(Transform child in Children(platform)) {
				if(child.GetComponent<Enemy>() != null && !child.GetComponent<Animation>().isPlaying) {
					screen.Append(" " + child.name + " frozen");
				}
				else if(child.name != "Pivot") {
					screen.Append(" " + child.name);
				}
			}
			float width = platform.Find("Pivot").localScale.x;
			if(width != 1) {
				screen.Append(string.Format(CultureInfo.InvariantCulture, " narrow {0:0.00}", width));
			}
			screen.AppendLine(platform.GetComponent<Animation>().isPlaying ? " moving" : "");
			if(position.y > camera.transform.position.y + camera.orthographicSize) {
				break;
			}
		}
	}

	static void Describe(Transform parent, string path, StringBuilder screen) {
		TextMesh text = parent.GetComponent<TextMesh>();
		if(text != null) {
			screen.AppendLine("  " + path + " \"" + text.text + "\"");
		}
		SpriteRenderer image = parent.GetComponent<SpriteRenderer>();
		if(image != null && image.sprite != null) {
			screen.AppendLine("  " + path + " [" + image.sprite.name + "]");
		}
		foreach(Transform child in Children(parent)) {
			if(child.gameObject.activeSelf) {
				Describe(child, path + "/" + child.name, screen);
			}
		}
	}

	static bool TryNumber(string word, out float value) {
		return float.TryParse(word, NumberStyles.Float, CultureInfo.InvariantCulture, out value);
	}

	static float Number(string word) {
		float value;
		if(!TryNumber(word, out value)) {
			throw new ArgumentException("not a number: " + word);
		}
		return value;
	}
}
