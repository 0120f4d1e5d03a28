// Part of a plain stand-in for the Unity 4 engine: the host's API (EngineHost) and the engine's
// world, message dispatch, life cycle and frame loop (Engine).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine {

	public static class EngineHost {
		public static float FrameLength = 1f / 60;
		public static Vector3 MousePosition;
		public static bool MouseButton;
		public static List<Touch> Touches = new List<Touch>();
		public static Vector3 Acceleration;
		public static bool QuitRequested;
		public static string PrefsPath = "PlayerPrefs.txt";

		// Re-registering a name replaces its builder.
		public static void RegisterScene(string name, Action build) { Engine.scenes[name] = build; }

		// A new prefab root: it and everything parented under it stay out of the scene.
		public static GameObject Prefab(string name) {
			var go = new GameObject(name);
			go.prefabRoot = true;
			Engine.prefabs.Add(go);
			return go;
		}

		public static void SetScreen(int width, int height) { Screen.w = width; Screen.h = height; }

		public static void Frame() { Engine.Frame(); }

		// A fresh world: every object, pending destroy and load, time, input and the quit flag go;
		// PlayerPrefs are read again from PrefsPath. Registered scenes stay.
		public static void Reset() {
			foreach (GameObject go in Engine.all) {
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			Engine.all.Clear();
			Engine.prefabs.Clear();
			Engine.pendingDestroy.Clear();
			Engine.pendingLoads.Clear();
			Engine.deferring = false;
			Engine.fixedAccumulator = 0;
			Time.timeScale = 1;
			Time.fixedDeltaTime = 0.02f;
			Time.frameDelta = 0;
			Time.inFixed = false;
			MousePosition = Vector3.zero;
			MouseButton = false;
			Input.buttonNow = Input.buttonBefore = false;
			Touches = new List<Touch>();
			Acceleration = Vector3.zero;
			QuitRequested = false;
			Physics2D.ResetState();
			PlayerPrefs.Load();
		}

		public static IEnumerable<GameObject> Roots {
			get {
				foreach (GameObject go in Engine.all.ToArray()) {
					if (go.InScene && go.transform.parent == null) yield return go;
				}
			}
		}

		public static Component ColliderOf(GameObject go) {
			if (go == null) return null;
			foreach (Component c in go.components) if (!c.destroyed && c is Collider2D && ((Collider2D)c).enabled) return c;
			foreach (Component c in go.components) if (!c.destroyed && c is Collider && ((Collider)c).enabled) return c;
			return null;
		}

		public static Vector3 ColliderCenter(Component collider) {
			Box b = Physics2D.BoxOf(collider);
			return new Vector3((b.minX + b.maxX) / 2, (b.minY + b.maxY) / 2, b.z);
		}
	}

	internal static class Engine {
		internal static List<GameObject> all = new List<GameObject>();
		internal static List<GameObject> prefabs = new List<GameObject>();
		internal static List<Object> pendingDestroy = new List<Object>();
		internal static List<KeyValuePair<string, bool>> pendingLoads = new List<KeyValuePair<string, bool>>();
		internal static Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static bool deferring;
		internal static double fixedAccumulator;

		// ---- life cycle ----

		// Brings the behaviours of go (and its children) in line with its state: Awake the first
		// time it is live, OnEnable/OnDisable as it becomes live and enabled or stops being so.
		internal static void Sync(GameObject go, bool recurse) {
			if (deferring || go.destroyed) return;
			foreach (Component c in go.components.ToArray()) {
				if (c is MonoBehaviour) SyncBehaviour((MonoBehaviour)c);
			}
			if (recurse) {
				foreach (Transform child in go.transform.children.ToArray()) Sync(child.gameObject, true);
			}
		}

		internal static void SyncBehaviour(MonoBehaviour b) {
			if (deferring || b.destroyed) return;
			if (b.gameObject.IsLive && !b.awoken) {
				b.awoken = true;
				Call(b, "Awake");
			}
			bool want = !b.destroyed && b.awoken && b.enabled && b.gameObject.IsLive;
			if (want && !b.onEnabled) {
				b.onEnabled = true;
				Call(b, "OnEnable");
			} else if (!want && b.onEnabled) {
				b.onEnabled = false;
				Call(b, "OnDisable");
			}
		}

		static Dictionary<KeyValuePair<Type, string>, MethodInfo[]> methodCache = new Dictionary<KeyValuePair<Type, string>, MethodInfo[]>();

		// The methods called name on the most derived type that declares one (public or not).
		static MethodInfo[] Methods(Type type, string name) {
			var key = new KeyValuePair<Type, string>(type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found)) return found;
			found = new MethodInfo[0];
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType) {
				var list = new List<MethodInfo>();
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name == name && !m.IsGenericMethodDefinition) list.Add(m);
				}
				if (list.Count > 0) { found = list.ToArray(); break; }
			}
			methodCache[key] = found;
			return found;
		}

		// Calls the parameterless message method name on b, if it has one.
		internal static void Call(MonoBehaviour b, string name) {
			foreach (MethodInfo m in Methods(b.GetType(), name)) {
				// Any IEnumerator result is dropped. Unity runs a Start that returns IEnumerator
				// as a coroutine.
				if (m.GetParameters().Length == 0) { Invoke(b, m, null); return; }
			}
		}

		static void Invoke(MonoBehaviour b, MethodInfo m, object[] args) {
			try {
				m.Invoke(b, args);
			} catch (TargetInvocationException e) {
				Debug.LogError((e.InnerException ?? e).ToString());
			}
		}

		// Delivers a message to every MonoBehaviour of go; returns whether one had the method.
		internal static bool Deliver(GameObject go, string name, bool hasValue, object value, bool enabledOnly) {
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b == null || b.destroyed || (enabledOnly && !b.enabled)) continue;
				MethodInfo withValue = null, without = null;
				foreach (MethodInfo m in Methods(b.GetType(), name)) {
					ParameterInfo[] ps = m.GetParameters();
					if (ps.Length == 0) without = m;
					else if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value))) withValue = m;
				}
				if (withValue != null) { received = true; Invoke(b, withValue, new object[] { value }); }
				else if (without != null) { received = true; Invoke(b, without, null); }
				else if (Methods(b.GetType(), name).Length > 0) {
					received = true;
					Debug.LogError("Failed to call function " + name + " of class " + b.GetType().Name + ": the arguments do not match");
				}
			}
			return received;
		}

		internal static void Send(GameObject go, string name, bool hasValue, object value, SendMessageOptions options) {
			if (go.destroyed) return;
			if (!Deliver(go, name, hasValue, value, false) && options == SendMessageOptions.RequireReceiver) {
				Debug.LogError("SendMessage " + name + " has no receiver!");
			}
		}

		// ---- destroying ----

		internal static void DestroyNow(Object obj) {
			if (obj.destroyed) return;
			if (obj is GameObject) DestroyGameObject((GameObject)obj);
			else if (obj is Component) DestroyComponent((Component)obj);
			else obj.destroyed = true;
		}

		static void DestroyComponent(Component c) {
			var b = c as MonoBehaviour;
			if (b != null && b.onEnabled && !deferring) { b.onEnabled = false; Call(b, "OnDisable"); }
			if (b != null && b.awoken && !deferring) Call(b, "OnDestroy");
			c.destroyed = true;
			c.gameObject.components.Remove(c);
		}

		static void DestroyGameObject(GameObject go) {
			go.destroyed = true;
			foreach (Transform child in go.transform.children.ToArray()) DestroyGameObject(child.gameObject);
			foreach (Component c in go.components.ToArray()) {
				var b = c as MonoBehaviour;
				if (b != null && b.onEnabled && !deferring) { b.onEnabled = false; Call(b, "OnDisable"); }
				if (b != null && b.awoken && !deferring) Call(b, "OnDestroy");
				c.destroyed = true;
			}
			Transform parent = go.transform.parentT;
			if (parent != null) parent.children.Remove(go.transform);
			all.Remove(go);
			prefabs.Remove(go);
		}

		// ---- the frame ----

		static List<MonoBehaviour> LiveBehaviours() {
			var list = new List<MonoBehaviour>();
			foreach (GameObject go in all.ToArray()) {
				if (!go.IsLive) continue;
				foreach (Component c in go.components) {
					var b = c as MonoBehaviour;
					if (b != null && !b.destroyed && b.awoken && b.enabled) list.Add(b);
				}
			}
			return list;
		}

		static bool Live(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.IsLive; }

		static void RunStarts() {
			foreach (MonoBehaviour b in LiveBehaviours()) {
				if (!b.started && Live(b)) { b.started = true; Call(b, "Start"); }
			}
		}

		static void RunAll(string message) {
			foreach (MonoBehaviour b in LiveBehaviours()) {
				if (!Live(b)) continue;
				if (!b.started) { b.started = true; Call(b, "Start"); if (!Live(b)) continue; }
				Call(b, message);
			}
		}

		internal static void Frame() {
			float dt = EngineHost.FrameLength;
			Time.frameDelta = dt * Time.timeScale;
			Input.buttonBefore = Input.buttonNow;
			Input.buttonNow = EngineHost.MouseButton;

			Physics2D.MouseEvents();

			RunStarts();
			fixedAccumulator += Time.frameDelta;
			// Nothing caps how many fixed steps one frame may catch up. Unity limits them through
			// Time.maximumDeltaTime.
			while (Time.timeScale > 0 && fixedAccumulator >= Time.fixedDeltaTime - 1e-7) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixed = true;
				try {
					RunStarts();
					RunAll("FixedUpdate");
					Physics2D.Step(Time.fixedDeltaTime);
				} finally {
					Time.inFixed = false;
				}
			}

			RunStarts();
			// No LateUpdate pass follows. Unity calls LateUpdate on live behaviours after every
			// Update.
			RunAll("Update");

			foreach (GameObject go in all.ToArray()) {
				if (!go.IsLive) continue;
				foreach (Component c in go.components) {
					if (c is Animator && ((Animator)c).enabled) ((Animator)c).Advance(Time.frameDelta);
				}
			}

			RunAll("OnGUI");
			EndOfFrame();
		}

		static void EndOfFrame() {
			while (pendingDestroy.Count > 0) {
				Object[] list = pendingDestroy.ToArray();
				pendingDestroy.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			// Loads asked for while loading wait for the next frame.
			for (int n = pendingLoads.Count; n > 0 && pendingLoads.Count > 0; n--) {
				var load = pendingLoads[0];
				pendingLoads.RemoveAt(0);
				LoadNow(load.Key, load.Value);
			}
		}

		static void LoadNow(string name, bool additive) {
			Action build;
			if (!scenes.TryGetValue(name, out build)) {
				Debug.LogError("Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			if (!additive) {
				foreach (GameObject root in new List<GameObject>(EngineHost.Roots)) {
					if (!root.keepOnLoad) DestroyNow(root);
				}
			}
			deferring = true;
			try {
				build();
			} finally {
				deferring = false;
			}
			foreach (GameObject root in new List<GameObject>(EngineHost.Roots)) Sync(root, true);
		}
	}
}
