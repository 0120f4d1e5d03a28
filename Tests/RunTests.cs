/*
 * Checks a run's end and what follows: death by falling and the FakeDeath revival, pausing, the
 * score screen with its high score bonus and ads, loading back to the menus, weapon choice, spent
 * slot boosters and HUD updates. Drop and EndRun move SceneManager.NinjaMaxPosition above the
 * ninja instead of letting him fall.
 */
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;

public class RunTests : GameTest {

	const string Hud = "Camera/UI/Game/Retina/";

	static GameObject Ninja {
		get { return Find("Mapa/Ninja"); }
	}

	static GameManager GM {
		get { return Get<GameManager>(); }
	}

	static UIManager UI {
		get { return Get<UIManager>(); }
	}

	static bool Dying {
		get { return Ninja.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName("Die"); }
	}

	// Puts the ninja's peak rise units above him and runs a frame.
	void Drop(float rise) {
		Get<SceneManager>().NinjaMaxPosition = Ninja.transform.position.y + rise;
		EngineHost.Frame();
	}

	// Ends the run with these meters and coins: the ninja is 18 below his peak at once.
	void EndRun(int meters, int coins) {
		GM.CurrentMeters = meters;
		GM.CurrentCoins = coins;
		Drop(30);
		session.Wait(0.1f);
	}

	int Ads() {
		// Counts over the whole log, so callers compare before and after.
		return Regex.Matches(Log, "Ad stand-in: interstitial requested at Default").Count;
	}

	[Fact]
	public void FallDiesAt9BelowThePeakAndFakeDeathRevivesOnceBeforeTheScore() {
		StartMenu("FakeDeath", 1);
		StartRun(1);
		Assert.Equal("mini_FakeDeath", SpriteOf(Hud + "item1"));
		// 7 below the peak is survived and 10 is not.
		Drop(7);
		Assert.False(Dying);
		Drop(10);
		Assert.True(Dying);
		Assert.False(Ninja.GetComponent<Collider2D>().enabled);
		Assert.Null(UI.Get("Score"));
		SpecialManager specials = Get<SpecialManager>();
		// At most 300 frames for FakeDeath to be used; the ninja then rises again, the slot icon
		// is cleared and no score is made until a later fall.
		for(int i = 0; i < 300 && specials.FakeDeath; i++) {
			EngineHost.Frame();
		}
		Assert.False(specials.FakeDeath);
		Assert.False(Dying);
		Assert.True(Ninja.GetComponent<Rigidbody2D>().velocity.y > 0);
		Assert.Null(SpriteOf(Hud + "item1"));
		Assert.Null(UI.Get("Score"));
		session.Wait(1);
		Drop(30);
		Assert.True(Shown("Score"));
	}

	[Fact]
	public void PauseStopsTimeTogglesSoundsResumesAndGoesBackToTheMenu() {
		StartMenu();
		StartRun();
		Click("Game/PauseBtn");
		// Pause stops time: a second of frames leaves the ninja where he was, and the sound
		// buttons mute the music at once.
		Assert.Equal(0f, Time.timeScale);
		Assert.True(Shown("Pause/MusicActiveBtn"));
		Assert.True(Shown("Pause/SoundActiveBtn"));
		Vector3 at = Ninja.transform.position;
		session.Wait(1);
		Assert.Equal(at, Ninja.transform.position);
		Click("Pause/MusicActiveBtn");
		Click("Pause/SoundActiveBtn");
		Assert.True(Shown("Pause/MusicDisactiveBtn"));
		Assert.True(Shown("Pause/SoundDisactiveBtn"));
		Assert.True(Get<LoadAudioInStart>().GetComponent<AudioSource>().mute);
		int sounds = Count("ClickSound(Clone)");
		Click("Pause/ResumeBtn");
		// Sound is off now, so resuming makes no click.
		Assert.Equal(sounds, Count("ClickSound(Clone)"));
		Assert.Equal(1f, Time.timeScale);
		Assert.Null(UI.Get("Pause"));
		session.Wait(1);
		Assert.NotEqual(at, Ninja.transform.position);

		Click("Game/PauseBtn");
		Click("Pause/MenuBtn");
		// Going to the menu restores time and saves both sound settings as off.
		Assert.Equal(1f, Time.timeScale);
		Assert.True(Shown("Loading"));
		session.Wait(1.5f);
		Assert.True(Shown("Menu"));
		Assert.Equal(0, PlayerPrefs.GetInt("Music", 1));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound", 1));
	}

	[Fact]
	public void ScoreShowsTheTotalSavesANewHighScorePaysTheBonusAndLeavesThroughLoading() {
		string[] screens = { "Play", "Shop", "Menu" };
		int[] ads = new int[3];
		int[] coins = new int[3];
		for(int i = 0; i < screens.Length; i++) {
			StartMenu("Coins", 50, "Highscore", 0);
			StartRun();
			int before = Ads();
			// Each pass is a fresh start with 50 coins and high score 0; 41 m and 7 coins give a
			// total of 17. Coins reach 267 at the score screen, a gain of 217 against 17 for a
			// tie, and no exit button adds more or shows more than one ad.
			EndRun(41, 7);
			Assert.Equal("41", TextOf("Score/MetersText"));
			Assert.Equal("7", TextOf("Score/MoneyText"));
			Assert.Equal("17", TextOf("Score/TotalText"));
			Assert.True(Shown("Score/bonus_txt"));
			Assert.Equal(17, PlayerPrefs.GetInt("Highscore"));
			Assert.Equal(267, PlayerPrefs.GetInt("Coins"));
			Assert.Equal(267, GM.Coins);
			Click("Score/" + screens[i] + "Btn");
			Assert.True(Shown("Loading"));
			session.Wait(1.5f);
			Assert.True(Shown(screens[i]));
			ads[i] = Ads() - before;
			coins[i] = GM.Coins;
		}
		Assert.Equal(new int[] { 267, 267, 267 }, coins);
		Assert.Equal(new int[] { 1, 1, 1 }, ads);
		StartMenu();
		Click("Menu/ShopBtn");
		Assert.Equal("267", TextOf("Shop/CoinsText"));
	}

	[Fact]
	public void LoadingDestroysTheLevelRemakesTheMenusAndEmptiesTheSlots() {
		StartMenu("Moneymaker", 2);
		StartRun(2);
		EndRun(0, 0);
		// The camera is moved to 25 so its reset to (0, 0, -10) by loading shows.
		Camera.main.transform.position = new Vector3(0, 25, -10);
		Click("Score/PlayBtn");
		session.Wait(0.5f);
		Assert.Equal(0, Count("Mapa"));
		Assert.Null(UI.Get("Game"));
		foreach(string panel in new string[] { "ItemManager", "Menu", "Options", "Shop", "Play", "Shoper", "Limit" }) {
			Assert.NotNull(UI.Get(panel));
		}
		Assert.Equal(-0.5f, Find("BuyCoins").transform.localPosition.z);
		Assert.Equal(new Vector3(0, 0, -10), Camera.main.transform.position);
		Assert.True(Shown("Loading"));
		Assert.False(Shown("Play"));
		// Play appears between 0.5 and 1.1 s after the click, and its slots start empty.
		session.Wait(0.6f);
		Assert.True(Shown("Play"));
		Assert.Null(SpriteOf("Play/item1"));
		Assert.Equal(new Item[3], GM.currentBooster);
		// Booster entry 2 (Moneymaker) shows 1: the run spent one of 2.
		Assert.Equal("1", TextOf("Play/Scroll/Container/BoosterItem(Clone)#2/DescText"));
		Click("Play/StartBtn");
		session.Wait(1);
		Assert.Null(SpriteOf(Hud + "item1"));
	}

	[Fact]
	public void RunTakesTheHighestOwnedWeaponAndArmoryElseTheFirst() {
		StartMenu("Wakizashi", 1, "Kusari", 1, "Yoroi", 1);
		StartRun();
		// Owning Wakizashi, Kusari and Yoroi gives the Wakizashi sword and the NinjaLevel3
		// controller; owning none falls back to Katana and NinjaLevel1.
		Assert.Equal("sword_Wakizashi", SpriteOf("Mapa/Ninja/Sword"));
		Assert.Equal("NinjaLevel3", Ninja.GetComponent<Animator>().runtimeAnimatorController.name);
		StartMenu("Wakizashi", 0, "Kusari", 0, "Yoroi", 0);
		StartRun();
		Assert.Equal("sword_Katana", SpriteOf("Mapa/Ninja/Sword"));
		Assert.Equal("NinjaLevel1", Ninja.GetComponent<Animator>().runtimeAnimatorController.name);
	}

	[Fact]
	public void SlotBoosterIsSpentForGoodAndARestartShowsTheLowerCount() {
		StartMenu("IceTrap", 3, "Moneymaker", 2);
		StartRun(4);
		// The slot booster's count is saved one lower as the run starts, 3 to 2, and the others
		// keep theirs.
		Assert.Equal(2, PlayerPrefs.GetInt("IceTrap"));
		Assert.Equal(2, PlayerPrefs.GetInt("Moneymaker"));
		StartMenu();
		Click("Menu/PlayBtn");
		Assert.Equal("2", TextOf("Play/Scroll/Container/BoosterItem(Clone)#4/DescText"));
		Assert.Equal("2", TextOf("Play/Scroll/Container/BoosterItem(Clone)#2/DescText"));
	}

	[Fact]
	public void ScoreEqualToTheHighScoreGetsNoBonus() {
		StartMenu("Coins", 10, "Highscore", 17);
		StartRun();
		EndRun(41, 7);
		Assert.False(Shown("Score/bonus_txt"));
		Assert.Equal("17", TextOf("Score/TotalText"));
		Assert.Equal(17, PlayerPrefs.GetInt("Highscore"));
		// A tie earns no bonus: 10 coins plus the total 17 gives 27.
		Assert.Equal(27, GM.Coins);
	}

	[Fact]
	public void NinjaReachesTheManagersAndTheHudThoughItHidesAwake() {
		StartMenu("Moneymaker", 1);
		StartRun(2);
		GM.CurrentCoins = 0;
		Ninja.transform.position = new Vector3(0, 10.6f, 0);
		Ninja.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		// GetCoin is sent straight to the ninja; with Moneymaker slotted one coin shows as 2, and
		// a height of 10.6 shows 10 meters.
		Ninja.SendMessage("GetCoin");
		session.Wait(0.05f);
		Assert.Equal("10", TextOf(Hud + "MetersText"));
		Assert.Equal("2", TextOf(Hud + "CoinsText"));
	}
}
