// Part of a plain stand-in for the Unity 4 engine: GameObject, Component, Transform, Behaviour
// and MonoBehaviour.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {

	public sealed class GameObject : Object {
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool prefabRoot;
		[NonSerialized] internal bool keepOnLoad;
		[NonSerialized] bool active = true;
		[NonSerialized] Transform trans;

		/// <summary>
		/// Any string is accepted as a tag. Unity throws for a tag that is not defined in the tag
		/// manager.
		/// </summary>
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) {
			objName = name;
			trans = new Transform();
			trans.gameObject = this;
			components.Add(trans);
			Engine.all.Add(this);
		}

		public Transform transform { get { return trans; } }
		public GameObject gameObject { get { return this; } }

		public bool activeSelf {
			get { return active; }
			internal set { active = value; }
		}

		public bool activeInHierarchy {
			get { return active && (trans.parentT == null || trans.parentT.gameObject.activeInHierarchy); }
		}

		// In the scene (not a prefab or part of one), not destroyed and active in the hierarchy.
		internal bool IsLive { get { return !destroyed && activeInHierarchy && InScene; } }
		internal bool InScene { get { return !destroyed && !trans.root.gameObject.prefabRoot; } }

		public void SetActive(bool value) {
			active = value;
			Engine.Sync(this, true);
		}

		public T AddComponent<T>() where T : Component {
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type) {
			var c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour) Engine.SyncBehaviour((MonoBehaviour)c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			foreach (Component c in components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>() {
			foreach (T c in GetComponentsInChildren<T>(false)) return c;
			return default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive) {
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list) {
			if (!includeInactive && !go.activeInHierarchy) return;
			foreach (Component c in go.components) if (!c.destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in go.trans.children) Collect(child.gameObject, includeInactive, list);
		}

		public Collider2D collider2D { get { return GetComponent<Collider2D>(); } }
		public Collider collider { get { return GetComponent<Collider>(); } }
		public Rigidbody2D rigidbody2D { get { return GetComponent<Rigidbody2D>(); } }
		public Animation animation { get { return GetComponent<Animation>(); } }
		public AudioSource audio { get { return GetComponent<AudioSource>(); } }

		/// <summary>
		/// Messages reach the object whether it is active or not. Unity sends no messages to
		/// inactive objects.
		/// </summary>
		public void SendMessage(string methodName) { Engine.Send(this, methodName, false, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, true, value, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { Engine.Send(this, methodName, false, null, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.Send(this, methodName, true, value, options); }

		// Active scene objects only; "a/b" looks for a child b of an object a.
		public static GameObject Find(string name) {
			string[] parts = name.Split('/');
			bool rooted = name.StartsWith("/");
			int first = rooted ? 1 : 0;
			foreach (GameObject go in Engine.all.ToArray()) {
				if (!go.IsLive || go.name != parts[first]) continue;
				if (rooted && go.trans.parentT != null) continue;
				Transform t = go.trans;
				for (int i = first + 1; i < parts.Length && t != null; i++) t = t.Child(parts[i], false);
				if (t != null) return t.gameObject;
			}
			return null;
		}
	}

	public class Component : Object {
		[NonSerialized] internal GameObject gameObjectRef;

		public GameObject gameObject {
			get { return gameObjectRef; }
			internal set { gameObjectRef = value; }
		}
		public Transform transform { get { return gameObjectRef.transform; } }
		public string tag {
			get { return gameObjectRef.tag; }
			set { gameObjectRef.tag = value; }
		}

		internal override string GetName() { return gameObjectRef != null ? gameObjectRef.name : objName; }
		internal override void SetName(string value) { if (gameObjectRef != null) gameObjectRef.name = value; else objName = value; }

		public T GetComponent<T>() { return gameObjectRef.GetComponent<T>(); }
		public Component GetComponent(Type type) { return gameObjectRef.GetComponent(type); }
		public T GetComponentInChildren<T>() { return gameObjectRef.GetComponentInChildren<T>(); }
		public T[] GetComponentsInChildren<T>() { return gameObjectRef.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return gameObjectRef.GetComponentsInChildren<T>(includeInactive); }

		public Collider2D collider2D { get { return gameObjectRef.collider2D; } }
		public Collider collider { get { return gameObjectRef.collider; } }
		public Rigidbody2D rigidbody2D { get { return gameObjectRef.rigidbody2D; } }
		public Animation animation { get { return gameObjectRef.animation; } }
		public AudioSource audio { get { return gameObjectRef.audio; } }

		public void SendMessage(string methodName) { gameObjectRef.SendMessage(methodName); }
		public void SendMessage(string methodName, object value) { gameObjectRef.SendMessage(methodName, value); }
		public void SendMessage(string methodName, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, options); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { gameObjectRef.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component {
		bool isEnabled = true;

		public bool enabled {
			get { return isEnabled; }
			set {
				isEnabled = value;
				if (this is MonoBehaviour) Engine.SyncBehaviour((MonoBehaviour)this);
			}
		}
	}

	public class MonoBehaviour : Behaviour {
		[NonSerialized] internal bool awoken, onEnabled, started;
	}

	// Positions ignore rotation: world = parent world position + parent world scale * local.
	public sealed class Transform : Component, IEnumerable {
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[NonSerialized] public Vector3 localPosition;
		[NonSerialized] public Vector3 localScale = Vector3.one;
		[NonSerialized] public Quaternion localRotation = Quaternion.identity;

		public Vector3 position {
			get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
			set { localPosition = parentT == null ? value : Divide(value - parentT.position, parentT.lossyScale); }
		}

		public Vector3 lossyScale {
			get { return parentT == null ? localScale : Vector3.Scale(parentT.lossyScale, localScale); }
		}

		public Quaternion rotation {
			// rotation is just localRotation. In Unity, it includes the rotations of every parent.
			get { return localRotation; }
			set { localRotation = value; }
		}

		static Vector3 Divide(Vector3 a, Vector3 b) {
			return new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);
		}

		// Setting the parent keeps the world position and scale.
		public Transform parent {
			get { return parentT; }
			set {
				if (value == this) return;
				for (Transform t = value; t != null; t = t.parentT) if (t == this) return;
				Vector3 pos = position, scale = lossyScale;
				if (parentT != null) parentT.children.Remove(this);
				parentT = ReferenceEquals(value, null) || value.destroyed ? null : value;
				if (parentT != null) parentT.children.Add(this);
				localScale = parentT == null ? scale : Divide(scale, parentT.lossyScale);
				position = pos;
				Engine.Sync(gameObject, true);
			}
		}

		public Transform root {
			get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; }
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		internal Transform Child(string name, bool includeInactive) {
			foreach (Transform c in children) if (c.name == name && (includeInactive || c.gameObject.activeSelf)) return c;
			return null;
		}

		// Finds a child by name or "a/b" path, inactive children included.
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/')) {
				if (part.Length == 0) continue;
				t = t.Child(part, true);
				if (t == null) return null;
			}
			return t;
		}
	}
}
