/*
 * Item purchase dialog. OnActionItem loads an Item into the labels and sprite. OnBuy charges the
 * item's Cost from GameManager's coins, stores the new inBag count in PlayerPrefs under the item's
 * name, and asks the Shop panel to refresh. Boosters stack up to 99. Any other item is set to 1,
 * and then the dialog closes.
 */
using UnityEngine;

public class BuyItem : IGame {

	public bool isBooster = false;
	Item currentItem;

	private SpriteRenderer image;
	private TextMesh BoosterText;
	private TextMesh NameText;
	private TextMesh DescText;
	private Transform boost;

	public override void Awake () {
		base.Awake();

		BoosterText 	= transform.Find("boost/BoosterText").GetComponent<TextMesh>();
		NameText        = transform.Find("NameText").GetComponent<TextMesh>();
		DescText        = transform.Find("DescText").GetComponent<TextMesh>();
		image           = transform.Find("Images").GetComponent<SpriteRenderer>();
		boost			= transform.Find("boost");

	}

	/// <summary>
	/// Must run before OnBuy, which reads currentItem.
	/// </summary>
	public void OnActionItem(Item i) {
		currentItem		= i;
		isBooster 		= currentItem.isBooster;
		NameText.text 	= currentItem.name;
		DescText.text 	= currentItem.desc;
		image.sprite	= currentItem.extra_image;

		if(isBooster) {
			boost.gameObject.SetActive(true);
		} else {
			boost.gameObject.SetActive(false);
		}
		

		// The count label is written only for boosters, because for other items the boost group is
		// hidden.
		if(isBooster)
			BoosterText.text = currentItem.inBag.ToString();
	}

	public void OnShow() {

	}

	public void OnExit() {
		UIManager.Get("Shop").SendMessage("ColliderOff", SendMessageOptions.DontRequireReceiver);
		UIManager.Set("BuyItem", false);
	}

	public void OnBuy() {
			// An exact balance passes: with 500 coins and a Cost of 500, the result is 0.
			if(GameManager.Coins - currentItem.Cost >= 0) {
				// A booster at 98 can be bought once more, reaching 99. At 99 the Limit panel
				// opens instead.
				if(currentItem.inBag < 99)
				{
					GameManager.Coins -= currentItem.Cost;
					GameManager.Save("Coins", GameManager.Coins);
				
					if(isBooster) {
						currentItem.inBag++;
						PlayerPrefs.SetInt(currentItem.name, currentItem.inBag);
						BoosterText.text = currentItem.inBag.ToString();
						UIManager.Get("Shop").SendMessage("Refresh");
					}
					else {
						currentItem.inBag = 1;
						PlayerPrefs.SetInt(currentItem.name, currentItem.inBag);
						UIManager.Get("Shop").SendMessage("Refresh");
						UIManager.Get("Shop").SendMessage("RefreshItem", SendMessageOptions.DontRequireReceiver);
						OnExit();
					}

				}
				else {
				UIManager.Set("BuyItem", false);
				UIManager.Set("Limit", true);
				}
				
			}
			else {
				UIManager.Set("BuyItem", false);
				UIManager.Set("NoCoins", true);
			}
	}
}
