using UnityEngine;

/// <summary>
/// Game state kept through runs: coins, the chosen boosters, sound and music settings and the
/// store's prices.
/// </summary>
public class GameManager : MonoBehaviour {

	public Item[] currentBooster = new Item[3];

	public bool isPaused;
	public bool inGame;
	public bool isDestroy;
	public bool isSound = true;
	public bool isMusic = true;

	public int CurrentMeters;
	public int CurrentCoins;
	public int Coins;

	public GameObject Map;

	public string price1 = string.Empty;
	public string price2 = string.Empty;
	public string price3 = string.Empty;

	private AudioSource music;

	public void Awake() {
		// Music and sound are on until the player saves them off.
		Coins = PlayerPrefs.GetInt("Coins");
		isMusic = PlayerPrefs.GetInt("Music", 1) == 1;
		isSound = PlayerPrefs.GetInt("Sound", 1) == 1;
	}

	public void Update() {
		if(music == null) {
			LoadAudioInStart background = (LoadAudioInStart)FindObjectOfType(typeof(LoadAudioInStart));
			if(background != null) {
				music = background.GetComponent<AudioSource>();
			}
		}
		if(music != null) {
			music.mute = !isMusic;
		}
	}

	public void Save(string key, int value) {
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	public void OnBuy1000() {
		BuyManager.Purchase(BuyManager.Coins1000);
	}

	public void OnBuy5000() {
		BuyManager.Purchase(BuyManager.Coins5000);
	}

	public void OnBuy20000() {
		BuyManager.Purchase(BuyManager.Coins20000);
	}
}
