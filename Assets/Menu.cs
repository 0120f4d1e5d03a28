/*
 * Main menu: each button hides the menu and shows the Play, Shop or Options panel, or quits the
 * application.
 */
using UnityEngine;

public class Menu : IGame {
	public bool isShowAds = false;
	
	public override void Awake () {
	base.Awake();
	transform.Find("ExitBtn").gameObject.SetActive(true);
	}
	
	public void OnPlay() {
		UIManager.Set("Menu", false);
		UIManager.Set("Play", true);
	}
	
	public void OnShop() {
		UIManager.Set("Menu", false);
		UIManager.Set("Shop", true);
	}
	
	public void OnOptions() {
		UIManager.Set("Menu", false);
		UIManager.Set("Options", true);
	}
	
	public void OnExit() {
		Application.Quit();
	}
}
