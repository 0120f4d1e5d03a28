using UnityEngine;

/// <summary>
/// The shop's catalogue. Counts are saved under each item's name, the key BuyItem writes.
/// </summary>
public class ItemManager : IGame {

	public Item[] itemBooster;
	public Item[] itemWeapons;
	public Item[] itemArmory;
	public Sprite boughtSprite;

	public override void Awake() {
		base.Awake();
		Load(itemBooster);
		Load(itemWeapons);
		Load(itemArmory);
	}

	void Load(Item[] items) {
		for(int i = 0; i < items.Length; i++) {
			items[i].ID = i;
			items[i].inBag = PlayerPrefs.GetInt(items[i].name, items[i].inBag);
		}
	}

	/// <summary>
	/// The run takes the owned weapon and armory with the highest index, or the first of each.
	/// </summary>
	public void Refresh() {
		ItemManagerTemp.currentWeapon = Owned(itemWeapons);
		ItemManagerTemp.currentArmory = Owned(itemArmory);
	}

	Item Owned(Item[] items) {
		for(int i = items.Length - 1; i > 0; i--) {
			if(items[i].inBag >= 1) {
				return items[i];
			}
		}
		return items[0];
	}

	/// <summary>
	/// Saves every count; boosters put into a slot are spent for good.
	/// </summary>
	public void SetKeys() {
		Save(itemBooster);
		Save(itemWeapons);
		Save(itemArmory);
		PlayerPrefs.Save();
	}

	void Save(Item[] items) {
		foreach(Item item in items) {
			PlayerPrefs.SetInt(item.name, item.inBag);
		}
	}
}
