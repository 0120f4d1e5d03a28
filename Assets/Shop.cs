using UnityEngine;

/// <summary>
/// Shop manager
/// </summary>
public class Shop : IGame 
{
    /// <summary>
    /// Click sound prefab
    /// </summary>
	public GameObject ClickSound;

    /// <summary>
    /// Current shop state
    /// </summary>
    public ShopState ShopState;

    /// <summary>
    /// Current shop screen circle model
    /// </summary>
    public SpriteRenderer currentTab;

    /// <summary>
    /// Shop screen circle models
    /// </summary>
    public SpriteRenderer[] tabs;

    /// <summary>
    /// Scrollview component, used to add and remove items
    /// </summary>
    ScrollController ScrollController;

	TextMesh CoinsText;
	
    /// <summary>
    /// Calls methods on awake screen option
    /// </summary>
	public override void Awake()
	{
		base.Awake();
		CoinsText = transform.Find("CoinsText").GetComponent<TextMesh>();
        ScrollController = GetComponentInChildren<ScrollController>();
	}

    /// <summary>
    /// Called when show the screen
    /// </summary>
    public void OnShow()
	{
        // Showing always resets to the Booster tab, with tabs[0] drawn on top.
        ShopState = ShopState.Booster;
        ScrollController.currentItem = ItemManager.itemBooster;
        ScrollController.Refresh();
        Refresh();
		tabs[0].sortingOrder = 10;
		tabs[1].sortingOrder = 5;
		tabs[2].sortingOrder = 5;
    }

    /// <summary>
    /// Refresh screen content
    /// </summary>
    public void Refresh()
	{
		CoinsText.text = GameManager.Coins.ToString();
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
    /// Refresh scrollview items
    /// </summary>
    public void RefreshItem()
    {
        ScrollController.RefreshItem();
    }

    /// <summary>
    /// Refresh scrollview items
    /// </summary>
    public void RefreshList()
    {
        ScrollController.Refresh();
        ColliderRefresh();
    }
    public void ColliderOff()
    {
        SetCollider(true);
        ScrollController.RefreshCols(true);
    }

    /// <summary>
    /// Update triggering tabs
    /// </summary>
    public void Update()
    {
        // The zero direction makes the ray a point test under the pointer; the -1 mask accepts
        // every layer.
        RaycastHit2D hitInfo = Physics2D.Raycast(Camera.main.ScreenToWorldPoint(Input.mousePosition), Vector2.zero, Mathf.Infinity, -1);
        if (hitInfo && hitInfo.collider.tag == "ShopTab" && Input.GetMouseButtonDown(0))
        {
            // All tabs are lowered first so only the clicked tab stays at order 10.
            RefreshOrder();
            currentTab = hitInfo.collider.GetComponent<SpriteRenderer>();
            // The tab state comes from the tenth character of the object name, which must be a
            // digit matching a ShopState value, or parsing throws.
            ShopState = (ShopState)(int.Parse(currentTab.name.Substring(9, 1)));
			currentTab.sortingOrder = 10;
            switch (ShopState)
            {
                case ShopState.Booster: 
                    ScrollController.currentItem = ItemManager.itemBooster;
                    // Only the Booster tab sets margins; other tabs keep whatever margins were
                    // last set.
                    ScrollController.MarginTop = 1.8f;
                    ScrollController.MarginBottom = 4;
                    break;
                case ShopState.Weapons: ScrollController.currentItem = ItemManager.itemWeapons; break;
                case ShopState.Armory: ScrollController.currentItem = ItemManager.itemArmory; break;
            }
            ScrollController.Refresh();
            ColliderRefresh();
            if (GameManager.isSound) Instantiate(ClickSound);
        }
    }

    /// <summary>
    /// Called when item clicked
    /// </summary>
    /// <param name="id"></param>
    public void OnClick(int id)
    {
        // A non-booster already owned (inBag >= 1) can't be bought again; boosters can be stacked.
        if (ScrollController.currentItem[id].inBag >= 1 && !ScrollController.currentItem[id].isBooster) return;
        if (GameManager.isSound) Instantiate(ClickSound);
        // Colliders stay off until the BuyItem popup restores them through ColliderOff.
        SetCollider(false);
		ScrollController.RefreshCols(false);
        UIManager.Set("BuyItem", true);
        UIManager.Get("BuyItem").SendMessage("OnActionItem", ScrollController.currentItem[id]);
    }

    /// <summary>
    /// Shop menu option circle models
    /// </summary>
    public void RefreshOrder()
    {
        foreach (SpriteRenderer item in tabs) item.sortingOrder = 5;
    }

    /// <summary>
    /// Called when exiting shop screen
    /// </summary>
    public void OnExit()
    {
        UIManager.Set("Shop", false);
        UIManager.Set("Menu", true);
    }
}
