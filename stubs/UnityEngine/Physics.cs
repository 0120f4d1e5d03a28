// Part of a plain stand-in for the Unity 4 engine: box colliders, a simple 2D rigidbody step
// (gravity, landing on top of solids, triggers), ray and point tests, and mouse events.
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Collider : Component {
		bool isEnabled = true;
		public bool isTrigger;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class BoxCollider : Collider {
		public Vector3 size = Vector3.one;
		public Vector3 center;
	}

	public class Collider2D : Component {
		bool isEnabled = true;
		public bool isTrigger;

		public bool enabled {
			get { return isEnabled; }
			set { isEnabled = value; }
		}
	}

	public class BoxCollider2D : Collider2D {
		public Vector2 size = Vector2.one;
		public Vector2 center;
	}

	public class Rigidbody2D : Component {
		Vector2 vel;
		bool kinematic;
		public float gravityScale = 1;
		public float mass = 1;

		// A kinematic body keeps no velocity.
		public Vector2 velocity {
			get { return kinematic ? Vector2.zero : vel; }
			set { if (!kinematic) vel = value; }
		}

		public bool isKinematic {
			get { return kinematic; }
			set { kinematic = value; if (value) vel = Vector2.zero; }
		}

		// A force applied over one fixed step.
		public void AddForce(Vector2 force) {
			if (!kinematic) vel += force / mass * Time.fixedDeltaTime;
		}
	}

	public class Collision2D {
		public GameObject gameObject;
		public Collider2D collider;
		public Rigidbody2D rigidbody;
		public Transform transform { get { return gameObject.transform; } }
	}

	public struct RaycastHit {
		public Collider collider;
		public Vector3 point;
		public float distance;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct RaycastHit2D {
		public Collider2D collider;
		public Vector2 point;
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	internal struct Box {
		public float minX, maxX, minY, maxY, z;

		public bool Contains(float x, float y) { return x >= minX && x <= maxX && y >= minY && y <= maxY; }
		public bool OverlapsX(Box o) { return minX < o.maxX && maxX > o.minX; }
		public bool Overlaps(Box o) { return OverlapsX(o) && minY < o.maxY && maxY > o.minY; }
	}

	public static class Physics {
		// The nearest (lowest z) enabled 3D collider of an active scene object under the ray's x, y.
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) {
			// The ray's direction and the distance limit are ignored. The hit is the collider box
			// under origin's x and y with the lowest front z, and distance is that z minus origin
			// z. Unity casts along the direction and stops at distance.
			hitInfo = new RaycastHit();
			Component best = Physics2D.Pick(ray.origin.x, ray.origin.y, false, true);
			if (best == null) return false;
			hitInfo.collider = (Collider)best;
			Box b = Physics2D.BoxOf(best);
			hitInfo.point = new Vector3(ray.origin.x, ray.origin.y, b.z);
			hitInfo.distance = b.z - ray.origin.z;
			return true;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity); }
	}

	public static class Physics2D {
		public static Vector2 gravity = new Vector2(0, -9.81f);

		// With a zero direction this is a point test at origin.
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask) {
			// Direction, distance and layerMask are all ignored, so every call acts as a point
			// test at origin. Unity casts along direction and filters by layerMask.
			var hit = new RaycastHit2D();
			hit.collider = (Collider2D)Pick(origin.x, origin.y, true, false);
			hit.point = origin;
			return hit;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction) { return Raycast(origin, direction, Mathf.Infinity, -1); }

		// ---- shapes ----

		internal static Box BoxOf(Component c) {
			Transform t = c.transform;
			Vector3 p = t.position, s = t.lossyScale;
			Vector3 size = Vector3.zero, center = Vector3.zero;
			if (c is BoxCollider2D) { size = ((BoxCollider2D)c).size; center = ((BoxCollider2D)c).center; }
			else if (c is BoxCollider) { size = ((BoxCollider)c).size; center = ((BoxCollider)c).center; }
			float cx = p.x + center.x * s.x, cy = p.y + center.y * s.y;
			float hx = Math.Abs(size.x * s.x) / 2, hy = Math.Abs(size.y * s.y) / 2;
			var b = new Box();
			b.minX = cx - hx; b.maxX = cx + hx; b.minY = cy - hy; b.maxY = cy + hy;
			b.z = p.z + center.z * s.z - Math.Abs(size.z * s.z) / 2;
			return b;
		}

		static bool Enabled(Component c) {
			return !c.destroyed && (c is Collider2D ? ((Collider2D)c).enabled : c is Collider && ((Collider)c).enabled);
		}

		// Enabled colliders of active scene objects.
		static List<Component> Colliders(bool with2D, bool with3D) {
			var list = new List<Component>();
			foreach (GameObject go in Engine.all.ToArray()) {
				if (!go.IsLive) continue;
				foreach (Component c in go.components) {
					if (((with2D && c is Collider2D) || (with3D && c is Collider)) && Enabled(c)) list.Add(c);
				}
			}
			return list;
		}

		internal static Component Pick(float x, float y, bool with2D, bool with3D) {
			Component best = null;
			float bestZ = float.PositiveInfinity;
			foreach (Component c in Colliders(with2D, with3D)) {
				Box b = BoxOf(c);
				if (b.Contains(x, y) && b.z < bestZ) { best = c; bestZ = b.z; }
			}
			return best;
		}

		// ---- mouse ----

		static GameObject pressed;
		static bool exitSent;

		internal static void ResetState() {
			pressed = null;
			exitSent = false;
			contacts.Clear();
			triggers.Clear();
		}

		static void Mouse(GameObject go, string message) {
			if (go != null && go.IsLive) Engine.Deliver(go, message, false, null, true);
		}

		/// <summary>
		/// Only OnMouseDown, OnMouseExit, OnMouseUp and OnMouseUpAsButton are sent, and OnMouseExit
		/// goes out only once, while the button is held and the pointer leaves the pressed object.
		/// Unity also sends OnMouseEnter, OnMouseOver and OnMouseDrag, and it sends OnMouseExit
		/// without a press.
		/// </summary>
		internal static void MouseEvents() {
			Camera cam = Camera.main;
			GameObject over = null;
			if (cam != null) {
				Vector3 w = cam.ScreenToWorldPoint(Input.mousePosition);
				Component c = Pick(w.x, w.y, true, true);
				if (c != null) over = c.gameObject;
			}
			if (pressed == null) pressed = null;
			if (Input.GetMouseButtonDown(0)) {
				pressed = over;
				exitSent = false;
				Mouse(over, "OnMouseDown");
			}
			if (pressed != null && Input.GetMouseButton(0) && over != pressed && !exitSent) {
				exitSent = true;
				Mouse(pressed, "OnMouseExit");
			}
			if (Input.GetMouseButtonUp(0) && pressed != null) {
				GameObject target = pressed;
				pressed = null;
				Mouse(target, "OnMouseUp");
				if (over == target) Mouse(target, "OnMouseUpAsButton");
			}
		}

		// ---- the fixed step ----

		class Pair {
			public Component a, b;
			public Pair(Component a, Component b) { this.a = a; this.b = b; }
		}

		static Dictionary<long, Pair> contacts = new Dictionary<long, Pair>();
		static Dictionary<long, Pair> triggers = new Dictionary<long, Pair>();

		static long Key(Component a, Component b) {
			int x = Math.Min(a.id, b.id), y = Math.Max(a.id, b.id);
			return ((long)x << 32) | (uint)y;
		}

		static bool Under(GameObject go, GameObject root) {
			for (Transform t = go.transform; t != null; t = t.parent) if (t.gameObject == root) return true;
			return false;
		}

		static void Message(Component to, string name, object arg) {
			if (!to.destroyed && to.gameObject.IsLive) Engine.Deliver(to.gameObject, name, true, arg, false);
		}

		static Collision2D CollisionWith(Component other) {
			var col = new Collision2D();
			col.gameObject = other.gameObject;
			col.collider = (Collider2D)other;
			col.rigidbody = other.gameObject.GetComponent<Rigidbody2D>();
			return col;
		}

		// A pair whose side was destroyed, disabled or deactivated is dropped without an exit message.
		static bool Tracked(Pair p) {
			return Enabled(p.a) && Enabled(p.b) && p.a.gameObject.IsLive && p.b.gameObject.IsLive;
		}

		const float Eps = 1e-4f;

		internal static void Step(float dt) {
			var bodies = new List<Rigidbody2D>();
			foreach (GameObject go in Engine.all.ToArray()) {
				if (!go.IsLive) continue;
				foreach (Component c in go.components) if (c is Rigidbody2D && !c.destroyed) bodies.Add((Rigidbody2D)c);
			}
			var newContacts = new Dictionary<long, Pair>();
			var newTriggers = new Dictionary<long, Pair>();
			foreach (Rigidbody2D body in bodies) {
				if (body.destroyed || !body.gameObject.IsLive) continue;
				var own = new List<Collider2D>();
				foreach (Component c in body.gameObject.components) if (c is Collider2D && Enabled(c)) own.Add((Collider2D)c);
				var others = new List<Component>();
				foreach (Component c in Colliders(true, false)) if (!Under(c.gameObject, body.gameObject)) others.Add(c);

				if (!body.isKinematic) {
					Vector2 v = body.velocity + gravity * body.gravityScale * dt;
					body.velocity = v;
					var before = new List<Box>();
					foreach (Collider2D c in own) before.Add(BoxOf(c));
					Transform t = body.transform;
					t.position = t.position + (Vector3)(v * dt);
					// Only downward motion onto the top face of a non-trigger collider is
					// resolved, and side and upward overlaps pass through. Unity's solver
					// separates bodies on every side.
					if (v.y < 0) {
						float lift = 0;
						for (int i = 0; i < own.Count; i++) {
							if (own[i].isTrigger) continue;
							Box after = BoxOf(own[i]);
							foreach (Component s in others) {
								if (((Collider2D)s).isTrigger) continue;
								Box sb = BoxOf(s);
								if (after.OverlapsX(sb) && before[i].minY >= sb.maxY - Eps && after.minY < sb.maxY) {
									lift = Math.Max(lift, sb.maxY - after.minY);
								}
							}
						}
						if (lift > 0) {
							t.position = t.position + new Vector3(0, lift, 0);
							body.velocity = new Vector2(v.x, 0);
						}
					}
				}
				foreach (Collider2D c in own) {
					Box cb = BoxOf(c);
					foreach (Component s in others) {
						var sc = (Collider2D)s;
						if (c.isTrigger || sc.isTrigger) {
							if (cb.Overlaps(BoxOf(s))) newTriggers[Key(c, s)] = new Pair(c, s);
						} else {
							Box sb = BoxOf(s);
							if (cb.OverlapsX(sb) && Math.Abs(cb.minY - sb.maxY) <= Eps) newContacts[Key(c, s)] = new Pair(c, s);
						}
					}
				}
			}
			var oldContacts = contacts;
			contacts = newContacts;
			// No OnCollisionStay2D is sent for contacts kept from the last step, though Unity
			// sends it.
			foreach (var p in newContacts) {
				if (oldContacts.ContainsKey(p.Key)) continue;
				Message(p.Value.a, "OnCollisionEnter2D", CollisionWith(p.Value.b));
				Message(p.Value.b, "OnCollisionEnter2D", CollisionWith(p.Value.a));
			}
			foreach (var p in oldContacts) {
				if (newContacts.ContainsKey(p.Key) || !Tracked(p.Value)) continue;
				Message(p.Value.a, "OnCollisionExit2D", CollisionWith(p.Value.b));
				Message(p.Value.b, "OnCollisionExit2D", CollisionWith(p.Value.a));
			}
			var oldTriggers = triggers;
			triggers = newTriggers;
			foreach (var p in newTriggers) {
				string name = oldTriggers.ContainsKey(p.Key) ? "OnTriggerStay2D" : "OnTriggerEnter2D";
				Message(p.Value.a, name, p.Value.b);
				Message(p.Value.b, name, p.Value.a);
			}
			foreach (var p in oldTriggers) {
				if (newTriggers.ContainsKey(p.Key) || !Tracked(p.Value)) continue;
				Message(p.Value.a, "OnTriggerExit2D", p.Value.b);
				Message(p.Value.b, "OnTriggerExit2D", p.Value.a);
			}
		}
	}
}
