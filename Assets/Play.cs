/*
 * Runs the pre-game screen where the player fills three booster slots before a run. Each slot's
 * sprite doubles as its occupied flag and mirrors an entry of GameManager.currentBooster. Adding a
 * booster takes one unit from that item's inBag in the scroll list, and removing it returns the
 * unit. OnShow clears every slot when GameManager.isDestroy is set, then points the scroll list at
 * ItemManager.itemBooster and shows the coin total; OnStart pauses the game and swaps this screen
 * for Loading.
 */
using UnityEngine;

/// <summary>
/// Play screen manager
/// </summary>
public class Play : IGame
{
    /// <summary>
    /// Click sound prefab
    /// </summary>
	public GameObject ClickSound;
	/// <summary>
	/// Slot renderers, filled by Awake from the children item1 to item3; a null sprite means the
	/// slot is empty.
	/// </summary>
	public SpriteRenderer[] item = new SpriteRenderer[3];
    /// <summary>
    /// Collected coins text
    /// </summary>
    TextMesh CoinsText;
	ScrollController2 ScrollController;

	public override void Awake()
	{
		base.Awake();
		CoinsText = transform.Find("CoinsText").GetComponent<TextMesh>();
		ScrollController = transform.Find("Scroll").GetComponent<ScrollController2>();
		item[0] = transform.Find("item1").GetComponent<SpriteRenderer>();
		item[1] = transform.Find("item2").GetComponent<SpriteRenderer>();
		item[2] = transform.Find("item3").GetComponent<SpriteRenderer>();
        item[0].sprite = null;
        item[1].sprite = null;
        item[2].sprite = null;
	}
	public virtual void Start()
	{
		base.Start();
		for (int i = 0; i < 3; i++)
		{
			if (GameManager.currentBooster[i] != null) GameManager.currentBooster[i].ID = -1;
		}
	}
	public void OnDelete1()
	{
        if (item[0].sprite != null)
        {
			// Returns the unit to the bag, using the booster's ID as its index into the scroll
			// list, so the ID has to match the item's position there.
			ScrollController.currentItem[GameManager.currentBooster[0].ID].inBag += 1;
			GameManager.currentBooster[0] = null;
            item[0].sprite = null;
			ScrollController.RefreshItem();
        }
	}
	public void OnDelete2()
	{
        if (item[1].sprite != null)
        {
			ScrollController.currentItem[GameManager.currentBooster[1].ID].inBag += 1;
			GameManager.currentBooster[1] = null;
            item[1].sprite = null;
			ScrollController.RefreshItem();
        }
    }
	public void OnDelete3()
	{
        if (item[2].sprite != null)
        {
			ScrollController.currentItem[GameManager.currentBooster[2].ID].inBag += 1;
			GameManager.currentBooster[2] = null;
            item[2].sprite = null;
			ScrollController.RefreshItem();
        }
    }
	public void Delete() 
	{
		// Empties all slots without returning units to inBag, unlike the OnDelete methods.
		item[0].sprite = null;
		item[1].sprite = null;
		item[2].sprite = null;
		GameManager.currentBooster[0] = null;
		GameManager.currentBooster[1] = null;
		GameManager.currentBooster[2] = null;
		ScrollController.RefreshItem();
	}
    /// <summary>
    /// Called when show this screen
    /// </summary>
	public void OnShow()
	{
		if (GameManager.isDestroy) 
		{
			GameManager.isDestroy = false;
			Delete();
		}
		ScrollController.currentItem = ItemManager.itemBooster;
		ScrollController.Refresh();
		Refresh();
	}
    /// <summary>
    /// Refresh content
    /// </summary>
	public void Refresh()
	{
		CoinsText.text = GameManager.Coins.ToString();
	}
	public void ColliderOff()
	{
		// Turns colliders back on for the screen and the scroll list, undoing what OnBuy switched
		// off.
		SetCollider(true);
		ScrollController.RefreshCols(true);
	}
    /// <summary>
    /// Called when button BUY is triggered
    /// </summary>
	public void OnBuy()
	{
		SetCollider(false);
		ScrollController.RefreshCols(false);
		UIManager.Set("BuyCoins",true);
	}
    /// <summary>
    /// Called when buy item button clicked
    /// </summary>
    public void OnBuyItem(int id)
    {
		UIManager.Set("Play",false);
		UIManager.Set("Shop",true);
        UIManager.Get("Shop").SendMessage("OnClick",id);
    }
    /// <summary>
    /// Called when add item button clicked
    /// </summary>
    public void OnAddItem(int id)
    {
        if (GameManager.isSound) Instantiate(ClickSound);
        // Goes on only if at least one unit is in the bag.
        if (ScrollController.currentItem[id].inBag-1 >= 0)
        {
            // Rejects a booster that is already placed, matching by its mini sprite, so no two
            // slots hold the same booster.
            for (int i = 0; i < 3; i++)
            {
                if (item[i].sprite == ScrollController.currentItem[id].game_mini_sprite)
                {
                    return;
                }
            }
            // Fills the first empty slot; with all three full, nothing changes and inBag keeps its
            // count. Example: with slots A, empty, empty, adding B with inBag 2 gives A, B, empty
            // and inBag 1.
            for (int i = 0; i < 3; i++)
            {
                if (item[i].sprite == null)
                {
                    ScrollController.currentItem[id].inBag -= 1;
                    GameManager.currentBooster[i] = ScrollController.currentItem[id];
                    item[i].sprite = ScrollController.currentItem[id].game_mini_sprite;
					ScrollController.RefreshItem();
                    break;
                }
            }
        }
    }
    public void OnBack()
	{
		UIManager.Set("Play",false);
		UIManager.Set("Menu",true);
	}
	public void OnStart()
	{
		ItemManager.Refresh();
		SpecialManager.Refresh();
		GameManager.isPaused = true;
		UIManager.Set("Play",false);
		UIManager.Inst("Loading");
		UIManager.Set("Loading",true);
	}
}
