/*
 * Coin-pack shop panel: shows store prices on three labels and forwards purchase taps to
 * GameManager. Update finds the GameManager, UIManager and Shoper references lazily, so they can
 * be null in early frames.
 */
using UnityEngine;

public class BuyCoins : MonoBehaviour {
	
	private TextMesh text1;
	private TextMesh text2;
	private TextMesh text3;
	private GameManager GameManager;
	private UIManager UIManager;
	/// <summary>
	/// Seconds until the next price refresh. It is reset to 0.25 after each refresh.
	/// </summary>
	private float timer = 0.25f;
	public GameObject PrefabKupiono;
	public GameObject Shoper;
		
	public void Awake() {
		text1           = transform.Find("Text1").GetComponent<TextMesh>();
		text2           = transform.Find("Text2").GetComponent<TextMesh>();
		text3           = transform.Find("Text3").GetComponent<TextMesh>();
	}

	public void Update() {
		// This check runs before UIManager is looked up below, so Shoper is found one frame later
		// at the earliest.
		if(Shoper == null && UIManager != null) {
			Shoper = UIManager.transform.Find("Shoper").gameObject;
		}
		
		if(GameManager == null) {
			GameManager = (GameManager)FindObjectOfType(typeof(GameManager));
		}

		if(UIManager == null) {
			UIManager = (UIManager)FindObjectOfType(typeof(UIManager));
		}

		timer -= Time.deltaTime;

		if (SA_Singleton<AndroidInAppPurchaseManager>.instance.IsConnectd && timer < 0 && GameManager != null) {
			// Empty prices are skipped, so a label keeps its old text until a price arrives.
			if(GameManager.price1 != string.Empty) {
				text1.text = GameManager.price1;
			}
			
			if(GameManager.price2 != string.Empty) {
				text2.text = GameManager.price2;
			}
			
			if(GameManager.price3 != string.Empty) {
				text3.text = GameManager.price3;
			}
			timer = 0.25f;
		}
			
	
	}

	
	public void OnBuy1000() {
		GameManager.OnBuy1000();
	}
	
	public void OnBuy5000() {
		GameManager.OnBuy5000();
	}

	public void OnBuy20000() {
		GameManager.OnBuy20000();
	}

	/// <summary>
	/// ColliderOff reaches only panels that define it, because missing receivers are ignored.
	/// </summary>
	public void OnExit() {
		UIManager.Get("Play").SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
		UIManager.Get("Shop").SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
		UIManager.Set("BuyCoins", false);
	}
}
