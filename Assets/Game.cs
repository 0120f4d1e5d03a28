/*
 * In-game HUD. Awake keeps whichever HD, SD or Retina child layout Loader.name names and destroys
 * the other two. It then binds the meter text, coin text and three booster-slot renderers from the
 * kept layout. OnShow fills the slots from GameManager.currentBooster, unpauses and zeroes the
 * meters, and Refresh redraws both counters.
 */
using UnityEngine;

public class Game : IGame {
	
	private TextMesh MetersText;
	private TextMesh CoinsText;
	
	private GameObject go;
	/// <summary>
	/// Name of the kept layout, used as the path prefix for every lookup below.
	/// </summary>
	private string name;


	public SpriteRenderer[] items = new SpriteRenderer[3];

	public override void Awake () {

		base.Awake();
		// The names are tested in the order HD, SD, Retina, so a name containing both HD and SD
		// keeps HD.
		if(Loader.name.Contains("HD")){
			transform.Find("HD").gameObject.SetActive(true);
			Destroy(transform.Find("SD").gameObject);
			Destroy(transform.Find("Retina").gameObject);
			name = "HD";
		}
		else if(Loader.name.Contains("SD")){
			transform.Find("SD").gameObject.SetActive(true);
			Destroy(transform.Find("HD").gameObject);
			Destroy(transform.Find("Retina").gameObject);
			name = "SD";
		}
		else if(Loader.name.Contains("Retina")){
			transform.Find("Retina").gameObject.SetActive(true);
			Destroy(transform.Find("SD").gameObject);
			Destroy(transform.Find("HD").gameObject);
			name = "Retina";
		}
		
		go = transform.Find("HD").gameObject;

		MetersText       = transform.Find(name + "/MetersText").GetComponent<TextMesh>();
		CoinsText        = transform.Find(name + "/CoinsText").GetComponent<TextMesh>();

		items[0]		 = transform.Find(name + "/item1").GetComponent<SpriteRenderer>();
		items[1]		 = transform.Find(name + "/item2").GetComponent<SpriteRenderer>();
		items[2]		 = transform.Find(name + "/item3").GetComponent<SpriteRenderer>();
	}

	public void OnShow() {

		// Empty slots get a null sprite, so a booster from an earlier run is not left on screen.
		for (int i = 0; i < 3; i++) {
			if(GameManager.currentBooster[i] != null) {
				items[i].sprite = GameManager.currentBooster[i].game_mini_sprite;
			}else {
				items[i].sprite = null;
			}
		}

		GameManager.isPaused = false;
		GameManager.CurrentMeters = 0;
		Refresh();		
	}

	public void SetCols(bool state) {
		SetCollider(state);
	}

	public void Refresh() {
		MetersText.text = GameManager.CurrentMeters.ToString();
		CoinsText.text = GameManager.CurrentCoins.ToString();
	}

	public void OnPause() {
		UIManager.Inst("Pause");
		UIManager.Set("Pause", true);
	}

}
