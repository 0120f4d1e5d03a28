/*
 * Options panel for GameManager's music and sound flags. Each setting has a pair of buttons, and
 * only one of the pair is visible. OnShow matches the pairs to the current flags. A tap flips the
 * flag and swaps its pair. OnMenu saves both flags as 1 or 0, then returns to the menu.
 */
using UnityEngine;

public class Options : IGame {

	/// <summary>
	/// The Active button is visible while its setting is on, and tapping it turns the setting off.
	/// </summary>
	private Transform MusicActiveBtn;
	private Transform MusicDisactiveBtn;
	private Transform SoundActiveBtn;
	private Transform SoundDisactiveBtn;
	
	public override void Awake () {
		base.Awake();
		MusicActiveBtn			= transform.Find("MusicActiveBtn");
		MusicDisactiveBtn		= transform.Find("MusicDisactiveBtn");
		SoundActiveBtn			= transform.Find("SoundActiveBtn");
		SoundDisactiveBtn		= transform.Find("SoundDisactiveBtn");
	}

	public void OnShow() {
		if(GameManager.isSound) {
			SoundActiveBtn.gameObject.SetActive(true);
			SoundDisactiveBtn.gameObject.SetActive(false);
		}
		else {
			SoundActiveBtn.gameObject.SetActive(false);
			SoundDisactiveBtn.gameObject.SetActive(true);
		}

		if(GameManager.isMusic) {
			MusicActiveBtn.gameObject.SetActive(true);
			MusicDisactiveBtn.gameObject.SetActive(false);
		}
		else {
			MusicActiveBtn.gameObject.SetActive(false);
			MusicDisactiveBtn.gameObject.SetActive(true);		
		}
	}
	
	public void OnMenu() {
		UIManager.Set("Options", false);
		UIManager.Set("Menu", true);

		// Toggles change GameManager at once but reach storage only here, when the player leaves
		// through OnMenu.
		GameManager.Save("Music", GameManager.isMusic ? 1 : 0);
		GameManager.Save("Sound", GameManager.isSound ? 1 : 0);

	}

	public void OnMusicActive() {
		GameManager.isMusic = false;
		MusicActiveBtn.gameObject.SetActive(false);
		MusicDisactiveBtn.gameObject.SetActive(true);
	}
	
	public void OnMusicDisactive() {
		GameManager.isMusic = true;
		MusicActiveBtn.gameObject.SetActive(true);
		MusicDisactiveBtn.gameObject.SetActive(false);
	}

	public void OnSoundActive() {
		GameManager.isSound = false;
		SoundActiveBtn.gameObject.SetActive(false);
		SoundDisactiveBtn.gameObject.SetActive(true);
	}
	
	public void OnSoundDisactive() {
		GameManager.isSound = true;
		SoundActiveBtn.gameObject.SetActive(true);
		SoundDisactiveBtn.gameObject.SetActive(false);
	}
}
