// Part of a plain stand-in for the Unity 4 engine: input, time, screen, application, player
// prefs, resources, the log and GUI buttons.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine {

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch {
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	// Reads what the host set in EngineHost; button edges compare this frame with the last one.
	public static class Input {
		internal static bool buttonNow, buttonBefore;

		public static Vector3 mousePosition { get { return EngineHost.MousePosition; } }
		public static Vector3 acceleration { get { return EngineHost.Acceleration; } }
		public static int touchCount { get { return EngineHost.Touches == null ? 0 : EngineHost.Touches.Count; } }
		public static Touch GetTouch(int index) { return EngineHost.Touches[index]; }

		public static bool GetMouseButton(int button) { return button == 0 && buttonNow; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && buttonNow && !buttonBefore; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && !buttonNow && buttonBefore; }
	}

	public static class Time {
		internal static float frameDelta;
		internal static bool inFixed;

		public static float timeScale = 1;
		public static float fixedDeltaTime = 0.02f;

		// Inside FixedUpdate and the physics step this is the fixed step, as in Unity.
		public static float deltaTime { get { return inFixed ? fixedDeltaTime : frameDelta; } }
	}

	public static class Screen {
		internal static int w = 768, h = 1024;

		public static int width { get { return w; } }
		public static int height { get { return h; } }
	}

	public static class Application {
		// From LoadLevel until the load has happened at the end of the frame.
		public static bool isLoadingLevel { get { return Engine.pendingLoads.Count > 0; } }

		public static void LoadLevel(string name) { Engine.pendingLoads.Add(new KeyValuePair<string, bool>(name, false)); }
		public static void LoadLevelAdditive(string name) { Engine.pendingLoads.Add(new KeyValuePair<string, bool>(name, true)); }
		public static void Quit() { EngineHost.QuitRequested = true; }
	}

	// Kept as "key<TAB>value" lines in EngineHost.PrefsPath; every SetInt writes the file.
	public static class PlayerPrefs {
		static Dictionary<string, int> values;
		static string loadedFrom;

		internal static void Load() {
			values = new Dictionary<string, int>();
			loadedFrom = EngineHost.PrefsPath;
			if (!File.Exists(loadedFrom)) return;
			foreach (string line in File.ReadAllLines(loadedFrom)) {
				int tab = line.LastIndexOf('\t');
				int v;
				if (tab > 0 && int.TryParse(line.Substring(tab + 1), out v)) values[line.Substring(0, tab)] = v;
			}
		}

		static Dictionary<string, int> Values {
			get {
				if (values == null || loadedFrom != EngineHost.PrefsPath) Load();
				return values;
			}
		}

		public static int GetInt(string key) { return GetInt(key, 0); }

		public static int GetInt(string key, int defaultValue) {
			int v;
			return key != null && Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetInt(string key, int value) {
			Values[key] = value;
			Save();
		}

		public static void Save() {
			var lines = new List<string>();
			foreach (var p in Values) lines.Add(p.Key + "\t" + p.Value);
			File.WriteAllLines(EngineHost.PrefsPath, lines);
		}
	}

	// Load gives a blank placeholder of the asked type, named by the path.
	public static class Resources {
		public static Object Load(string path, Type type) {
			Object found = (Object)Activator.CreateInstance(type, true);
			found.name = path;
			return found;
		}

		public static void UnloadUnusedAssets() { }
	}

	// Unity's log is not the screen: everything goes to standard error.
	public static class Debug {
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
	}

	public static class GUI {
		// True when the left button was released this frame inside the rect (y from the top).
		public static bool Button(Rect position, string text) {
			if (!Input.GetMouseButtonUp(0)) return false;
			Vector3 m = Input.mousePosition;
			float y = Screen.height - m.y;
			return m.x >= position.x && m.x <= position.x + position.width && y >= position.y && y <= position.y + position.height;
		}
	}
}
