// Part of a plain stand-in for the Unity 4 engine: the base Object (null when destroyed),
// Instantiate with Unity-like copying, Destroy and FindObjectOfType.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine {

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class SerializeField : Attribute { }

	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public class Object {
		static int nextId = 1;
		[NonSerialized] internal int id = nextId++;
		[NonSerialized] internal bool destroyed;
		[NonSerialized] internal string objName = "";

		public string name {
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return objName; }
		internal virtual void SetName(string value) { objName = value; }


		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b) {
			if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
			return ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object o) { return o is Object ? this == (Object)o : (o == null && destroyed); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		// ---- Instantiate ----

		public static Object Instantiate(Object original) {
			// A null original only logs this error and returns null here; Unity throws an
			// ArgumentException with this message.
			if (IsNull(original)) { Debug.LogError("The Object you want to instantiate is null."); return null; }
			return Clone(original, null, null);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) {
			if (IsNull(original)) { Debug.LogError("The Object you want to instantiate is null."); return null; }
			return Clone(original, position, rotation);
		}

		static Object Clone(Object original, Vector3? position, Quaternion? rotation) {
			GameObject source = original is GameObject ? (GameObject)original : original is Component ? ((Component)original).gameObject : null;
			if (source == null) {
				// An asset (sprite, clip...): a shallow copy is enough.
				Object copy = (Object)original.MemberwiseCloneObject();
				copy.id = nextId++;
				copy.objName = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject root = CloneTree(source, null, map);
			var pairs = new List<KeyValuePair<object, object>>(map);
			foreach (var p in pairs) {
				if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, p.Key.GetType(), map, 0);
			}
			root.objName = source.name + "(Clone)";
			root.transform.localPosition = position ?? source.transform.position;
			root.transform.localRotation = rotation ?? source.transform.rotation;
			root.transform.localScale = source.transform.localScale;
			Engine.Sync(root, true);
			return (Object)map[original];
		}

		internal object MemberwiseCloneObject() { return MemberwiseClone(); }

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map) {
			var go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelf = src.activeSelf;
			map[src] = go;
			map[src.transform] = go.transform;
			Transform t = go.transform;
			t.localPosition = src.transform.localPosition;
			t.localRotation = src.transform.localRotation;
			t.localScale = src.transform.localScale;
			if (parent != null) { t.parentT = parent; parent.children.Add(t); }
			foreach (Component c in src.components) {
				if (c is Transform || c.destroyed) continue;
				var copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.gameObject = go;
				go.components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in src.transform.children.ToArray()) CloneTree(child.gameObject, t, map);
			return go;
		}

		// Copies the fields Unity would serialize: on the game's types public or [SerializeField]
		// fields of serializable types; on the engine's own types every field not marked [NonSerialized].
		static void CopyFields(object src, object dst, Type type, Dictionary<object, object> map, int depth) {
			Assembly engine = typeof(Object).Assembly;
			for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsDefined(typeof(NonSerializedAttribute), false) || f.IsInitOnly) continue;
					if (t.Assembly != engine) {
						if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
						if (!IsSerializable(f.FieldType)) continue;
					}
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
			}
		}

		static bool IsSerializable(Type t) {
			if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
			if (typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsGenericType || t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.IsDefined(typeof(SerializableAttribute), false);
		}

		static object CopyValue(object v, Dictionary<object, object> map, int depth) {
			if (v == null) return null;
			Type t = v.GetType();
			if (v is Object) {
				object mapped;
				return map.TryGetValue(v, out mapped) ? mapped : v;
			}
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (t.IsArray) {
				var a = (Array)v;
				var copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				var copy = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) copy.Add(CopyValue(e, map, depth));
				return copy;
			}
			if (t.IsValueType && t.Assembly == typeof(Object).Assembly) return v;
			if (!IsSerializable(t) || depth >= 7) return t.IsValueType ? v : null;
			object obj;
			if (t.IsValueType || t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null) {
				obj = Activator.CreateInstance(t, true);
			} else {
				obj = RuntimeHelpers.GetUninitializedObject(t);
			}
			CopyFields(v, obj, t, map, depth + 1);
			return obj;
		}

		// ---- Destroy and look-ups ----

		public static void Destroy(Object obj) {
			if (IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			if (!Engine.pendingDestroy.Contains(obj)) Engine.pendingDestroy.Add(obj);
		}

		public static void DestroyObject(Object obj) { Destroy(obj); }

		public static void DestroyImmediate(Object obj) {
			if (IsNull(obj)) return;
			if (obj is Transform) { Debug.LogError("Destroying the transform component is not allowed."); return; }
			Engine.DestroyNow(obj);
		}

		public static void DontDestroyOnLoad(Object target) {
			GameObject go = target is GameObject ? (GameObject)target : target is Component ? ((Component)target).gameObject : null;
			if (go != null) go.keepOnLoad = true;
		}

		public static Object FindObjectOfType(Type type) {
			foreach (GameObject go in Engine.all.ToArray()) {
				if (!go.IsLive) continue;
				if (type.IsInstanceOfType(go)) return go;
				foreach (Component c in go.components) if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}
	}
}
