/*
 * Shows the splash while BuyManager initializes, then builds the game's screens. The timer starts
 * at 10 and drops four times faster than real time, so after about 2.5 seconds Update instantiates
 * the other screens, shows Menu, destroys this object and frees unused assets.
 */
using UnityEngine;

/// <summary>
/// Splash screen manager
/// </summary>
public class Splash : IGame
{
    float timer = 10;
    /// <summary>
    /// Called after awake and before update
    /// </summary>
    public void Start()
    {
        BuyManager.Init();
    }
	private void Update () 
	{
	    timer -= Time.deltaTime * 4;
        if (timer < 0)
        {
            UIManager.Inst("ItemManager");
            UIManager.Inst("Menu");
			UIManager.Inst("Options");
			UIManager.Inst("Shop");
			UIManager.Inst("Play");
            UIManager.Inst("BuyCoins", -0.5f);
            UIManager.Inst("BuyItem", -0.5f);
			UIManager.Inst("NoCoins", -0.5f);
			UIManager.Inst("Shoper", -0.5f);
			UIManager.Inst ("Limit", -0.5f);
            UIManager.Set("Splash", false);
			UIManager.Set("Menu",true);
            Destroy(transform.gameObject);
			Resources.UnloadUnusedAssets();
			System.GC.Collect();
        }
	}
}
