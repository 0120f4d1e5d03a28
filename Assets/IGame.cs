using UnityEngine;

/// <summary>
/// Base of the panels and level scripts. The managers are looked up when first asked for, so a
/// script that hides Awake or Start still has them.
/// </summary>
public class IGame : MonoBehaviour {

	private GameManager gameManager;
	private UIManager uiManager;
	private SpecialManager specialManager;
	private Loader loader;
	private Collider2D[] cols;

	public GameManager GameManager {
		get { return Lookup(ref gameManager); }
	}

	public UIManager UIManager {
		get { return Lookup(ref uiManager); }
	}

	public SpecialManager SpecialManager {
		get { return Lookup(ref specialManager); }
	}

	public Loader Loader {
		get { return Lookup(ref loader); }
	}

	T Lookup<T>(ref T found) where T : Object {
		if(found == null) {
			found = (T)FindObjectOfType(typeof(T));
		}
		return found;
	}

	/// <summary>
	/// The ItemManager panel stays hidden, so it is taken from the UI root rather than searched for.
	/// </summary>
	public ItemManager ItemManager {
		get {
			GameObject go = UIManager.Get("ItemManager");
			return go != null ? go.GetComponent<ItemManager>() : null;
		}
	}

	public virtual void Awake() {
	}

	public virtual void Start() {
	}

	/// <summary>
	/// Turns the 2D colliders of this panel and its children on or off, so touches can't reach it
	/// through a popup.
	/// </summary>
	public void SetCollider(bool state) {
		if(cols == null) {
			ColliderRefresh();
		}
		foreach(Collider2D col in cols) {
			if(col != null) {
				col.enabled = state;
			}
		}
	}

	/// <summary>
	/// Gathers the colliders again once the panel's children have changed.
	/// </summary>
	public void ColliderRefresh() {
		cols = GetComponentsInChildren<Collider2D>(true);
	}
}
