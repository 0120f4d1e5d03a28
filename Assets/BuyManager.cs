/*
 * Connects to the Android store, copies the three packs' prices into GameManager once connected,
 * and turns each paid purchase into coins saved under "Coins". Init must run before Purchase so
 * the handlers are attached.
 */
using UnityEngine;

/// <summary>
/// Coin packs bought through the store. Coins are added and saved only when the store confirms
/// the payment.
/// </summary>
public static class BuyManager {

	public const string Coins1000 = "coins_1000";
	public const string Coins5000 = "coins_5000";
	public const string Coins20000 = "coins_20000";

	static AndroidInAppPurchaseManager Store {
		get { return SA_Singleton<AndroidInAppPurchaseManager>.instance; }
	}

	static GameManager GameManager {
		get { return (GameManager)Object.FindObjectOfType(typeof(GameManager)); }
	}

	public static void Init() {
		// Removing first keeps a repeated Init from attaching the handler twice, which would
		// credit one payment twice.
		Store.OnConnected -= OnConnected;
		Store.OnConnected += OnConnected;
		Store.OnPurchaseFinished -= OnPurchaseFinished;
		Store.OnPurchaseFinished += OnPurchaseFinished;
		Store.Connect();
	}

	public static void Purchase(string sku) {
		Store.Purchase(sku);
	}

	static void OnConnected() {
		GameManager.price1 = Store.GetPrice(Coins1000);
		GameManager.price2 = Store.GetPrice(Coins5000);
		GameManager.price3 = Store.GetPrice(Coins20000);
	}

	static void OnPurchaseFinished(string sku, bool paid) {
		if(!paid) {
			return;
		}
		int coins = 0;
		// An unlisted sku leaves coins at 0, so the unchanged total is saved.
		switch(sku) {
			case Coins1000: coins = 1000; break;
			case Coins5000: coins = 5000; break;
			case Coins20000: coins = 20000; break;
		}
		GameManager.Coins += coins;
		GameManager.Save("Coins", GameManager.Coins);
	}
}
