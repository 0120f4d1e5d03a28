/*
 * Not-enough-coins notice: it can open the coin shop, or close and turn off the Shop colliders.
 */
using UnityEngine;

public class NoCoins : IGame {

	public void OnBuy() {
		UIManager.Set("NoCoins", false);
		UIManager.Set("BuyCoins", true);
	}

	public void OnExit() {
		UIManager.Get("Shop").SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
		UIManager.Set("NoCoins", false);
	}
}
