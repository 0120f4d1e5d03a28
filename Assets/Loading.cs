/*
 * Loading screen that moves between the menu panels and the game scene over several frames. OnShow
 * picks the direction from GameManager.inGame. Entering play, Update loads the Scene level
 * additively and then hands over to the Game panel. Leaving play, it destroys the map and rebuilds
 * the menu panels. Once the map is gone and the timer has run out, it shows the panel chosen by
 * MenuState.
 */
using UnityEngine;

public class Loading : IGame {
	
	/// <summary>
	/// Panel to show after leaving the game; Pause.OnMenu sets it through Set by SendMessage.
	/// </summary>
	public LoadingState MenuState;
	
	public bool loadLevel    = false;
	public bool isDestroy    = true;
	/// <summary>
	/// Delay in seconds that must pass, along with the map being gone, before the menu appears.
	/// </summary>
	public float timer       = 1.0f;
	
	
	public void OnShow() {
		if(GameManager.inGame) {
			loadLevel = false;
			isDestroy = true;
		}
		else {
			ItemManager.SetKeys();
			UIManager.Destroy("Menu");
			UIManager.Destroy("Options");
			UIManager.Destroy("Shop");
			UIManager.Destroy("Play");
			UIManager.Destroy("BuyCoins");
			UIManager.Destroy("BuyItem");
			UIManager.Destroy("NoCoins");
			UIManager.Destroy("Shoper");
			UIManager.Destroy("Limit");
			UIManager.Destroy("ItemManager");
			UIManager.Inst("Game");
			loadLevel = true;
		}
		Resources.UnloadUnusedAssets();
		System.GC.Collect();
	}
	
	public void Set(LoadingState state) {
		MenuState = state;
	}
	
	public void Update() {
		if(loadLevel) {
			// For example, a Loader.name of "HD" loads "SceneHD". The flag is cleared, so the load
			// starts once.
			Application.LoadLevelAdditive("Scene" + Loader.name);
			loadLevel = false;
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
			return;
		}
		
		if(GameManager.inGame) {
			if(isDestroy) {
				Destroy(GameManager.Map);
				UIManager.Destroy("Game");
				UIManager.Inst("ItemManager");
				UIManager.Inst("Menu");
				UIManager.Inst("Options");
				UIManager.Inst("Shop");
				UIManager.Inst("Play");
				UIManager.Inst("BuyCoins", -0.5f);
				UIManager.Inst("BuyItem", -0.5f);
				UIManager.Inst("NoCoins", -0.5f);
				UIManager.Inst("Shoper", -0.5f);
				UIManager.Inst("Limit", -0.5f);
				isDestroy = false;
			}
			else {
				Camera.main.transform.position = Vector3.zero + Vector3.forward * -10;
				DestroyImmediate(GameManager.Map);
				timer -= Time.deltaTime;
				if(GameManager.Map == null && timer < 0) {
					// Waits until the rebuilt Menu panel exists under UIManager before switching
					// panels.
					if(!UIManager.transform.Find("Menu")) {
						return;
					}
					
					GameManager.inGame = false;
					UIManager.Set("Loading", false);
					UIManager.Destroy("Loading");
					UIManager.Set("Menu", false);
					
					switch(MenuState) {
						case LoadingState.Menu:
						UIManager.Set("Menu", true);
						break;
						case LoadingState.Shop:
						UIManager.Set("Shop", true);
						break;
						case LoadingState.Play:
						UIManager.Set("Play", true);
						break;
					}
					timer = 1.0f;
				}
				
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
		}
		else {
			// Runs after the additive load has finished, picking up the loaded map by its object
			// name "Mapa".
			if(!Application.isLoadingLevel && !GameManager.inGame) {
				if(UIManager.Game == null) {
					GameManager.CurrentMeters = 0;
					GameManager.CurrentCoins = 0;
					GameManager.inGame = true;
					GameManager.isDestroy = true;
					GameManager.Map = GameObject.Find("Mapa");
					
					UIManager.Set("Loading", false);
					UIManager.Destroy("Loading");
					UIManager.Set("Game", true);
					
					if(GameObject.Find("Game") != null) {
						UIManager.Game = GameObject.Find("Game").GetComponent<Game>();
					}
				}
				Resources.UnloadUnusedAssets();
				System.GC.Collect();
			}
		}
	}
}
