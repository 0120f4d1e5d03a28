using UnityEngine;

/// <summary>
/// One shop entry: a booster, a weapon or an armory. inBag is how many the player holds (saved
/// under name); ID is its index in its ItemManager list.
/// </summary>
[System.Serializable]
public class Item {
	public int ID;
	public int inBag;
	public bool isBooster;
	public string name;
	public string desc;
	public int Cost;
	public Sprite shop_image;
	public Sprite shopw_price;
	public Sprite game_mini_sprite;
	public Sprite extra_image;
	public Sprite game_sprite;
}
