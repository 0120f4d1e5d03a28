// Stand-in for the Android in-app purchase plug-in (SA_Singleton<AndroidInAppPurchaseManager>):
// there is no store here. It never connects and answers every purchase unpaid; only a test's own
// call (ConnectForTest, paymentSucceedsForTest) may connect it with prices or let a payment succeed.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> where T : new() {
	private static T _instance;

	public static T instance {
		get {
			if(_instance == null) {
				_instance = new T();
			}
			return _instance;
		}
	}
}

public class AndroidInAppPurchaseManager {

	public event Action OnConnected;
	public event Action<string, bool> OnPurchaseFinished;

	public bool paymentSucceedsForTest = false;

	private bool isConnected = false;
	private Dictionary<string, string> prices = new Dictionary<string, string>();

	public bool IsConnectd {
		get { return isConnected; }
	}

	public void Connect() {
		Debug.Log("Store stand-in: no store to connect to");
	}

	/// <summary>
	/// Connects with these prices; null disconnects again.
	/// </summary>
	public void ConnectForTest(Dictionary<string, string> testPrices) {
		prices = testPrices;
		isConnected = testPrices != null;
		if(isConnected && OnConnected != null) {
			OnConnected();
		}
	}

	public string GetPrice(string sku) {
		string price;
		return prices.TryGetValue(sku, out price) ? price : string.Empty;
	}

	public void Purchase(string sku) {
		bool paid = isConnected && paymentSucceedsForTest;
		Debug.Log("Store stand-in: purchase of " + sku + (paid ? " paid" : " unpaid"));
		if(OnPurchaseFinished != null) {
			OnPurchaseFinished(sku, paid);
		}
	}
}
