/*
 * Purchase-limit notice: closing it turns off the Shop colliders and hides the notice.
 */
using UnityEngine;

public class Limit : IGame {
	
	public void OnExit() {
		UIManager.Get("Shop").SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
		UIManager.Set("Limit", false);
	}
}
