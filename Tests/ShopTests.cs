/*
 * Drives the shop's three tabs, the buy dialog with its NoCoins and Limit popups, coin packs
 * through the store singleton, the Play screen's slots and the list's scrolling. List and Boosters
 * name the n-th clone of a list by its # index; Drag takes a full path, so those calls add
 * Camera/UI/ themselves. The store hooks are set back in finally, so a failed assertion still
 * leaves no connection and payments off.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class ShopTests : GameTest {

	const string List = "Shop/Scroll/Container/ShopItem(Clone)#";
	const string Boosters = "Play/Scroll/Container/BoosterItem(Clone)#";

	static AndroidInAppPurchaseManager Store {
		get { return SA_Singleton<AndroidInAppPurchaseManager>.instance; }
	}

	static float ListY {
		get { return Find("Shop/Scroll/Container").transform.localPosition.y; }
	}

	void OpenShop(params object[] saved) {
		StartMenu(saved);
		Click("Menu/ShopBtn");
	}

	void Buy(int item) {
		Click(List + item);
		Click("BuyItem/BuyBtn");
	}

	[Fact]
	public void ShopListsEachTabWithPricesOrBoughtAndScrolls() {
		OpenShop("Coins", 700, "Wakizashi", 1);
		Assert.False(Shown("Menu"));
		Assert.Equal("700", TextOf("Shop/CoinsText"));
		Assert.Equal("shop_MasterJumper", SpriteOf(List + "0/img"));
		// Booster tab prices come from sprite names: entry 1 costs 150 and entry 6 costs 110.
		Assert.Equal("price_150", SpriteOf(List + "1/price"));
		Assert.Equal("price_110", SpriteOf(List + "6/price"));
		Click("Shop/tabButton1");
		Assert.Equal("shop_Katana", SpriteOf(List + "0/img"));
		Assert.Equal("bought", SpriteOf(List + "0/price"));
		Assert.Equal("bought", SpriteOf(List + "1/price"));
		Assert.Equal("price_1500", SpriteOf(List + "2/price"));
		// The weapon tab has three entries, so looking up a fourth throws ArgumentException.
		Assert.Throws<System.ArgumentException>(() => Find(List + "3"));
		Click("Shop/tabButton2");
		Assert.Equal("shop_Yoroi", SpriteOf(List + "2/img"));
		Assert.Equal("bought", SpriteOf(List + "0/price"));
		Assert.Equal("price_800", SpriteOf(List + "1/price"));
		Click("Shop/ExitBtn");
		Click("Menu/ShopBtn");
		Assert.Equal("shop_HeartOfSurvivor", SpriteOf(List + "6/img"));
		float before = ListY;
		// Dragging entry 1 by 150 must move the list up by more than one unit.
		session.Drag("Camera/UI/" + List + "1", 150);
		Assert.True(ListY > before + 1, "list at " + ListY);
	}

	[Fact]
	public void BuyingABoosterShowsItAndStacksItsSavedCount() {
		OpenShop("Coins", 500, "FakeDeath", 3);
		Click(List + "1");
		Assert.True(Shown("BuyItem"));
		Assert.Equal("FakeDeath", TextOf("BuyItem/NameText"));
		Assert.Equal("Come back once from a fall", TextOf("BuyItem/DescText"));
		Assert.Equal("picture_FakeDeath", SpriteOf("BuyItem/Images"));
		Assert.True(Shown("BuyItem/boost"));
		Assert.Equal("3", TextOf("BuyItem/boost/BoosterText"));
		// Two buys at 150 each: 500 goes to 200 and the saved count 3 to 5 at once.
		Click("BuyItem/BuyBtn");
		Click("BuyItem/BuyBtn");
		Assert.Equal("5", TextOf("BuyItem/boost/BoosterText"));
		Assert.Equal(5, PlayerPrefs.GetInt("FakeDeath"));
		Assert.Equal("200", TextOf("Shop/CoinsText"));
		Click("BuyItem/ExitBtn");
		Assert.False(Shown("BuyItem"));
		Assert.Equal("price_150", SpriteOf(List + "1/price"));
	}

	[Fact]
	public void NoCoinsAndLimitCloseAndGiveTheShopItsTouchesBack() {
		OpenShop("Coins", 100, "MasterJumper", 99);
		// Entry 1 costs 150 against 100 coins, so NoCoins replaces the dialog; entry 0 is at 99, a
		// full bag, so Limit does.
		Buy(1);
		Assert.True(Shown("NoCoins"));
		Assert.False(Shown("BuyItem"));
		Click("NoCoins/ExitBtn");
		Assert.False(Shown("NoCoins"));
		Buy(0);
		Assert.True(Shown("Limit"));
		Assert.False(Shown("BuyItem"));
		Click("Limit/ExitBtn");
		Assert.False(Shown("Limit"));
		Buy(2);
		Assert.True(Shown("NoCoins"));
		// NoCoins leads straight to the coin packs; after both popups close, the list takes clicks
		// again.
		Click("NoCoins/BuyBtn");
		Assert.False(Shown("NoCoins"));
		Assert.True(Shown("BuyCoins"));
		Click("BuyCoins/ExitBtn");
		Assert.False(Shown("BuyCoins"));
		Click(List + "3");
		Assert.True(Shown("BuyItem"));
		Assert.Equal("FasterThanLightening", TextOf("BuyItem/NameText"));
	}

	[Fact]
	public void UnpaidCoinPackLeavesCoinsAndLabels() {
		OpenShop("Coins", 500);
		Click("Shop/BuyBtn");
		Assert.True(Shown("BuyCoins"));
		// Without payment the pack label shows - and coins stay at 500.
		Click("BuyCoins/Buy1000Btn");
		session.Wait(0.5f);
		Assert.Equal("-", TextOf("BuyCoins/Text1"));
		Assert.Equal(500, PlayerPrefs.GetInt("Coins"));
		Assert.Equal(500, Get<GameManager>().Coins);
		Click("BuyCoins/ExitBtn");
		Assert.Equal("500", TextOf("Shop/CoinsText"));
		Assert.Contains("purchase of coins_1000 unpaid", Log);
	}

	[Fact]
	public void ConnectedStoreShowsPricesAndAPaidPackAddsSavedCoins() {
		OpenShop("Coins", 500);
		try {
			Store.ConnectForTest(new Dictionary<string, string> {
				{ "coins_1000", "0,99 €" }, { "coins_5000", "3,99 €" }, { "coins_20000", "9,99 €" } });
			// Labels show the store's price strings as given; a paid 1000 pack takes 500 to 1500
			// and saves it.
			Store.paymentSucceedsForTest = true;
			Click("Shop/BuyBtn");
			session.Wait(0.3f);
			Assert.Equal("0,99 €", TextOf("BuyCoins/Text1"));
			Assert.Equal("3,99 €", TextOf("BuyCoins/Text2"));
			Assert.Equal("9,99 €", TextOf("BuyCoins/Text3"));
			Click("BuyCoins/Buy1000Btn");
			Assert.Equal(1500, PlayerPrefs.GetInt("Coins"));
			Assert.Equal(1500, Get<GameManager>().Coins);
		}
		finally {
			Store.paymentSucceedsForTest = false;
			Store.ConnectForTest(null);
		}
	}

	[Fact]
	public void PlayScreenAddsDeletesAndOpensShopAndCoinPacks() {
		StartMenu("Coins", 300, "MasterJumper", 2);
		Click("Menu/PlayBtn");
		Assert.Equal("300", TextOf("Play/CoinsText"));
		Assert.Equal("mini_MasterJumper", SpriteOf(Boosters + "0/img"));
		Assert.Equal("2", TextOf(Boosters + "0/DescText"));
		// Adding moves one from the bag to the first slot (2 to 1); deleting returns it.
		Click(Boosters + "0/AddBtn");
		Assert.Equal("mini_MasterJumper", SpriteOf("Play/item1"));
		Assert.Equal("1", TextOf(Boosters + "0/DescText"));
		Click("Play/Delete1Btn");
		Assert.Null(SpriteOf("Play/item1"));
		Assert.Equal("2", TextOf(Boosters + "0/DescText"));
		Click("Play/BuyBtn");
		Assert.True(Shown("BuyCoins"));
		Click("BuyCoins/ExitBtn");
		// A booster's buy button opens the shop with that item's dialog in place of Play.
		Click(Boosters + "1/BuyBtn");
		Assert.False(Shown("Play"));
		Assert.True(Shown("Shop"));
		Assert.Equal("FakeDeath", TextOf("BuyItem/NameText"));
		Click("BuyItem/ExitBtn");
		Click("Shop/ExitBtn");
		Click("Menu/PlayBtn");
		Click("Play/BackBtn");
		Assert.True(Shown("Menu"));
		Assert.False(Shown("Play"));
	}

	[Fact]
	public void ListKeepsInertiaAndSpringsBackPastEitherEnd() {
		OpenShop();
		session.Drag("Camera/UI/" + List + "1", 100);
		float released = ListY;
		session.Wait(1);
		// After release the list coasts on by more than 1.5 without passing 6.4, its top bound.
		Assert.InRange(ListY, released + 1.5f, 6.4f);
		session.Drag("Camera/UI/" + List + "1", 600);
		Assert.True(ListY > 6.4f + 1, "list at " + ListY);
		session.Wait(2);
		// Dragged 600 past the end it springs back to 6.4 within 2 s, and 900 the other way
		// returns it to 0; both checks are to 2 decimals.
		Assert.Equal(6.4f, ListY, 2);
		session.Drag("Camera/UI/" + List + "5", -900);
		Assert.True(ListY < -1, "list at " + ListY);
		session.Wait(2);
		Assert.Equal(0, ListY, 2);
		Click(List + "1");
		Assert.True(Shown("BuyItem"));
	}

	[Fact]
	public void BuyNeedsTheFullCostAndRoomInTheBagAndSpendsNothingOtherwise() {
		OpenShop("Coins", 200, "IceTrap", 98);
		// IceTrap entry 4 costs 90 (200 to 110) and fills the bag to 99; the next buy hits Limit
		// with coins and count unchanged.
		Buy(4);
		Assert.Equal("99", TextOf("BuyItem/boost/BoosterText"));
		Assert.Equal("110", TextOf("Shop/CoinsText"));
		Click("BuyItem/BuyBtn");
		Assert.True(Shown("Limit"));
		Assert.Equal(99, PlayerPrefs.GetInt("IceTrap"));
		Assert.Equal("110", TextOf("Shop/CoinsText"));
		Click("Limit/ExitBtn");
		// Entry 0 costs 100, leaving 10, too little for entry 3, so nothing of it is saved.
		Buy(0);
		Assert.Equal("10", TextOf("Shop/CoinsText"));
		Click("BuyItem/ExitBtn");
		Buy(3);
		Assert.True(Shown("NoCoins"));
		Assert.Equal(0, PlayerPrefs.GetInt("FasterThanLightening"));
		Assert.Equal(10, Get<GameManager>().Coins);
	}

	[Fact]
	public void AWeaponIsOwnedOnceAndCantBeClickedAgain() {
		OpenShop("Coins", 1900);
		Click("Shop/tabButton1");
		Click(List + "0");
		Assert.False(Shown("BuyItem"));
		// Wakizashi costs 500 (1900 to 1400) and is marked bought; the dialog closes and a second
		// click is ignored.
		Buy(1);
		Assert.False(Shown("BuyItem"));
		Assert.Equal("1400", TextOf("Shop/CoinsText"));
		Assert.Equal(1, PlayerPrefs.GetInt("Wakizashi"));
		Assert.Equal("bought", SpriteOf(List + "1/price"));
		Click(List + "1");
		Assert.False(Shown("BuyItem"));
		Assert.Equal("1400", TextOf("Shop/CoinsText"));
		// Entry 2 costs 1500 against 1400, so NoCoins opens; weapon dialogs show no bag count.
		Buy(2);
		Assert.False(Shown("BuyItem/boost"));
		Assert.True(Shown("NoCoins"));
		Assert.Equal("price_1500", SpriteOf(List + "2/price"));
	}

	[Fact]
	public void ARestartKeepsWhatWasBought() {
		OpenShop("Coins", 1000);
		Buy(5);
		Click("BuyItem/ExitBtn");
		Click("Shop/tabButton2");
		Buy(1);
		Assert.Equal("70", TextOf("Shop/CoinsText"));
		// Both buys survive a restart: booster 5 shows 1, armor 1 stays bought and armor 2 shows
		// price 2000.
		StartMenu();
		Click("Menu/PlayBtn");
		Assert.Equal("1", TextOf(Boosters + "5/DescText"));
		Assert.Equal("0", TextOf(Boosters + "4/DescText"));
		Click("Play/BackBtn");
		Click("Menu/ShopBtn");
		Assert.Equal("70", TextOf("Shop/CoinsText"));
		Click("Shop/tabButton2");
		Assert.Equal("bought", SpriteOf(List + "1/price"));
		Assert.Equal("price_2000", SpriteOf(List + "2/price"));
	}

	[Fact]
	public void SlotsTakeABoosterOnceFromTheBagUntilAllThreeAreFull() {
		StartMenu("MasterJumper", 2, "FakeDeath", 1, "Moneymaker", 1, "IceTrap", 1);
		Click("Menu/PlayBtn");
		// Entry 3 has none in the bag, so no slot fills.
		Click(Boosters + "3/AddBtn");
		Assert.Null(SpriteOf("Play/item1"));
		Click(Boosters + "0/AddBtn");
		// A booster fills at most one slot: a second add leaves slot 2 empty and the bag at 1.
		Click(Boosters + "0/AddBtn");
		Assert.Null(SpriteOf("Play/item2"));
		Assert.Equal("1", TextOf(Boosters + "0/DescText"));
		Click(Boosters + "1/AddBtn");
		Click(Boosters + "2/AddBtn");
		// With all three slots full, IceTrap is not taken and keeps its 1.
		Click(Boosters + "4/AddBtn");
		Assert.Equal("1", TextOf(Boosters + "4/DescText"));
		Assert.Equal("mini_Moneymaker", SpriteOf("Play/item3"));
		Click("Play/Delete2Btn");
		Assert.Null(SpriteOf("Play/item2"));
		Assert.Equal("1", TextOf(Boosters + "1/DescText"));
		// Deleting an empty slot returns nothing; the next add fills the first empty slot, here
		// slot 2.
		Click("Play/Delete2Btn");
		Assert.Equal("1", TextOf(Boosters + "1/DescText"));
		Click(Boosters + "4/AddBtn");
		Assert.Equal("mini_IceTrap", SpriteOf("Play/item2"));
		Click("Play/Delete2Btn");
		// A slot emptied before the start gives no HUD icon and no IceTrap strength.
		Click("Play/StartBtn");
		session.Wait(1);
		Assert.Null(SpriteOf("Game/Retina/item2"));
		Assert.Equal(0, Get<SpecialManager>().IceTrapValue);
	}
}
