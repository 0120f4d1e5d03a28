/*
 * Pause overlay opened from the Game HUD. OnShow stops time and sets isPaused, then shows the same
 * music and sound button pairs as Options. OnResume restores time and destroys the overlay. OnMenu
 * restores time, opens the Loading panel set to LoadingState.Menu, and saves both flags.
 */
using UnityEngine;

public class Pause : IGame {
	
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
		// With timeScale at 0, Time.deltaTime is 0, so all frame-timed logic stops until timeScale
		// is reset to 1.
		Time.timeScale = 0.0f;
		GameManager.isPaused = true;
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
	
	public void OnResume() {
		Time.timeScale = 1.0f;

		GameManager.isPaused = false;
		
		UIManager.Set("Pause", false);
		UIManager.Destroy("Pause");
	}
	
	public void OnMenu() {
		// Loading must be instantiated before it is shown and sent Set below.
		UIManager.Inst("Loading");
		
		// Time must run again before leaving, because Loading's timer counts down with
		// Time.deltaTime.
		Time.timeScale = 1.0f;

		GameManager.isPaused = false;

		UIManager.Set("Game", false);
		UIManager.Set("Pause", false);
		UIManager.Set("Loading", true);
		UIManager.Get("Loading").SendMessage("Set", LoadingState.Menu);
		UIManager.Destroy("Pause");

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
