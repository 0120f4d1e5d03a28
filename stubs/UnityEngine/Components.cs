// Part of a plain stand-in for the Unity 4 engine: camera, renderers, text, sound and animation
// components, and the placeholder assets (Sprite, AudioClip, RuntimeAnimatorController).
using System;
using System.Collections.Generic;

namespace UnityEngine {

	public class Sprite : Object {
		public Sprite() { }
	}

	public class AudioClip : Object {
		public AudioClip() { }
	}

	public class RuntimeAnimatorController : Object {
		public RuntimeAnimatorController() { }
	}

	// An orthographic camera looking along +z; the screen maps to world units through orthographicSize.
	public class Camera : Behaviour {
		public bool orthographic = true;
		public float orthographicSize = 5;

		public static Camera main {
			get {
				foreach (GameObject go in Engine.all.ToArray()) {
					if (go.tag != "MainCamera" || !go.IsLive) continue;
					var cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled) return cam;
				}
				return null;
			}
		}

		public static Camera mainCamera { get { return main; } }

		public float pixelWidth { get { return Screen.width; } }
		public float pixelHeight { get { return Screen.height; } }

		/// <summary>
		/// Treats the camera as orthographic whatever orthographic holds, and ignores its rotation.
		/// Unity projects through perspective when orthographic is false.
		/// </summary>
		public Vector3 ScreenToWorldPoint(Vector3 p) {
			Vector3 c = transform.position;
			float half = pixelHeight / 2;
			return new Vector3(c.x + (p.x - pixelWidth / 2) / half * orthographicSize,
				c.y + (p.y - half) / half * orthographicSize, c.z + p.z);
		}

		public Vector3 WorldToScreenPoint(Vector3 w) {
			Vector3 c = transform.position;
			float half = pixelHeight / 2;
			return new Vector3(pixelWidth / 2 + (w.x - c.x) / orthographicSize * half,
				half + (w.y - c.y) / orthographicSize * half, w.z - c.z);
		}

		public Ray ScreenPointToRay(Vector3 p) {
			Vector3 w = ScreenToWorldPoint(new Vector3(p.x, p.y, 0));
			return new Ray(w, Vector3.forward);
		}
	}

	public class Renderer : Component {
		public int sortingOrder;
	}

	public class SpriteRenderer : Renderer {
		public Sprite sprite;
		public Color color = Color.white;
	}

	public class TextMesh : Component {
		public string text = "";
	}

	public class AudioSource : Behaviour {
		public AudioClip clip;
		public bool mute;
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }
		/// <summary>
		/// Play only sets a flag that stays true until Stop. In Unity, isPlaying turns false once a
		/// clip that does not loop has ended.
		/// </summary>
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public struct AnimatorStateInfo {
		internal string state;
		public bool IsName(string name) { return state != null && state == name; }
	}

	// Play(state) makes the state current for ClipLength seconds of scaled time; then none is.
	public class Animator : Behaviour {
		public const float ClipLength = 0.25f;
		public RuntimeAnimatorController runtimeAnimatorController;
		[NonSerialized] string current;
		[NonSerialized] float time;

		public void Play(string stateName) { current = stateName; time = 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) {
			var info = new AnimatorStateInfo();
			info.state = current;
			return info;
		}

		internal void Advance(float dt) {
			if (current == null) return;
			time += dt;
			if (time >= ClipLength) current = null;
		}
	}

	public class AnimationState {
		public string name;
		public float time;
		public float speed = 1;
	}

	// Legacy animation: a clip plays until Stop.
	public class Animation : Behaviour {
		[NonSerialized] Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		[NonSerialized] bool playing;

		public bool isPlaying { get { return playing; } }

		/// <summary>
		/// Any name gets a state and the call returns true. Unity returns false when there is no
		/// clip of that name.
		/// </summary>
		public bool Play(string name) { this[name].time = 0; playing = true; return true; }
		public void Stop() { playing = false; }

		public AnimationState this[string name] {
			get {
				AnimationState s;
				if (!states.TryGetValue(name, out s)) {
					s = new AnimationState();
					s.name = name;
					states[name] = s;
				}
				return s;
			}
		}
	}
}
