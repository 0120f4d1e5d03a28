using UnityEngine;

/// <summary>
/// An enemy on a platform. Touching it starts the ninja's strike; AttackFinish settles the fight
/// once. A killed (KillerInstinct) or frozen (IceTrap) enemy always loses; otherwise the ninja
/// loses with a chance of meters / 2000, so every fight from 2000 m on is lost without help.
/// </summary>
public class Enemy : MonoBehaviour {

	public enum Kind {
		Samurai,
		Shuriken,
		Dragon
	}

	public Kind kind;

	private GameObject ninja;
	private bool isDead, isHeart, isFinished;

	public void OnTriggerEnter2D(Collider2D col) {
		if(col.tag == "Player" && ninja == null) {
			ninja = col.gameObject;
			ninja.SendMessage("GetEnemy", gameObject);
			ninja.SendMessage(kind.ToString());
		}
	}

	public void DeadNow() {
		isDead = true;
	}

	public void HeartNow() {
		isHeart = true;
	}

	public void AttackFinish(int CurrentMeters) {
		if(isFinished) {
			return;
		}
		isFinished = true;
		bool isFrozen = !animation.isPlaying;
		if(isDead || isFrozen || Random.value >= CurrentMeters / 2000f) {
			ninja.SendMessage("Pokonanie");
			ninja.SendMessage(kind + "Dead");
			ninja.SendMessage("AttackFinish");
			Destroy(gameObject);
		}
		else if(isHeart) {
			ninja.SendMessage("HeartNowDelete");
			ninja.SendMessage("AttackFinish");
		}
		else {
			ninja.SendMessage("Die");
		}
	}
}
