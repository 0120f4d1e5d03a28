using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Plays the game through the host's scenes, with saved settings of its own.
/// </summary>
public abstract class GameTest : IDisposable {

	static readonly string prefs = Path.Combine(Path.GetTempPath(), "ninja-tests-prefs.txt");
	protected Session session;
	readonly StringWriter log = new StringWriter();
	readonly TextWriter error = Console.Error;

	protected GameTest() {
		File.Delete(prefs);
		EngineHost.PrefsPath = prefs;
		EngineHost.Reset();
		Console.SetError(log);
	}

	public void Dispose() {
		Console.SetError(error);
		EngineHost.Reset();
	}

	protected string Log {
		get { return log.ToString(); }
	}

	protected void Start(int width = 768, int height = 1024, string scene = Scenes.Boot) {
		session = new Session(width, height, scene);
	}

	/// <summary>
	/// Starts the game with these saved keys and waits past the splash.
	/// </summary>
	protected void StartMenu(params object[] saved) {
		for(int i = 0; i < saved.Length; i += 2) {
			PlayerPrefs.SetInt((string)saved[i], (int)saved[i + 1]);
		}
		Start();
		session.Wait(3);
	}

	protected void Click(string path) {
		session.Click(Full(path));
	}

	protected static GameObject Find(string path) {
		return Session.Find(Full(path));
	}

	static string Full(string path) {
		return path.StartsWith("Camera/") || path.StartsWith("Mapa") ? path : "Camera/UI/" + path;
	}

	protected static bool Shown(string panel) {
		return Find(panel).activeSelf;
	}

	protected static string TextOf(string path) {
		return Find(path).GetComponent<TextMesh>().text;
	}

	protected static string SpriteOf(string path) {
		Sprite sprite = Find(path).GetComponent<SpriteRenderer>().sprite;
		return sprite != null ? sprite.name : null;
	}

	protected static T Get<T>() where T : UnityEngine.Object {
		return (T)UnityEngine.Object.FindObjectOfType(typeof(T));
	}

	protected static int Count(string rootName) {
		int count = 0;
		foreach(GameObject root in EngineHost.Roots) {
			if(root.name == rootName) {
				count++;
			}
		}
		return count;
	}

	/// <summary>
	/// From the menu: fills slots with these boosters (indices into the list) and starts a run.
	/// </summary>
	protected void StartRun(params int[] boosters) {
		Click("Menu/PlayBtn");
		foreach(int booster in boosters) {
			Click("Play/Scroll/Container/BoosterItem(Clone)#" + booster + "/AddBtn");
		}
		Click("Play/StartBtn");
		session.Wait(1);
	}
}
