using UnityEngine;

/// <summary>
/// The UI root, a child of the main camera. Panels are made from their prefabs by name, hidden
/// until shown; showing one sends it OnShow.
/// </summary>
public class UIManager : MonoBehaviour {

	public GameObject[] panels;
	public Game Game;

	public void Inst(string name) {
		Inst(name, 0);
	}

	/// <summary>
	/// Popups are made at a negative z, in front of the full screens.
	/// </summary>
	public void Inst(string name, float z) {
		foreach(GameObject prefab in panels) {
			if(prefab.name == name) {
				GameObject panel = (GameObject)Instantiate(prefab);
				panel.name = name;
				panel.transform.parent = transform;
				panel.transform.localPosition = new Vector3(0, 0, z);
				panel.SetActive(false);
				return;
			}
		}
		Debug.Log("UIManager: no panel " + name);
	}

	public void Set(string name, bool state) {
		GameObject panel = Get(name);
		panel.SetActive(state);
		if(state) {
			panel.SendMessage("OnShow", SendMessageOptions.DontRequireReceiver);
		}
	}

	public GameObject Get(string name) {
		Transform panel = transform.Find(name);
		return panel != null ? panel.gameObject : null;
	}

	public void Destroy(string name) {
		GameObject panel = Get(name);
		if(panel != null) {
			Object.Destroy(panel);
		}
	}
}
