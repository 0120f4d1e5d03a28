using UnityEngine;

/// <summary>
/// A coin, super money or rice: the ninja gets its message (GetCoin, GetJump or GetRice) and the
/// pickup disappears.
/// </summary>
public class Pickup : MonoBehaviour {

	public string message = "GetCoin";

	public void OnTriggerEnter2D(Collider2D col) {
		if(col.tag == "Player") {
			col.gameObject.SendMessage(message);
			Destroy(gameObject);
		}
	}
}
