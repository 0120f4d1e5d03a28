/*
 * Runs levels frame by frame through the host and checks the HUD at a run's start, how platforms
 * are streamed and chosen by height, the ninja's landing, jumps and tilt steering, pickups, enemy
 * fights and how slot booster IDs become specials. The static properties look the ninja, its body
 * and the managers up again on every use, so they see the objects of the current run. Until
 * advances up to 60 frames per simulated second while polling a condition, and NextJump and Touch
 * are built on it.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest {

	static GameObject Ninja { get { return Find("Mapa/Ninja"); } }
	static NinjaController Controller { get { return Ninja.GetComponent<NinjaController>(); } }
	static Rigidbody2D Body { get { return Ninja.rigidbody2D; } }
	static GameManager Manager { get { return Get<GameManager>(); } }
	static SpecialManager Specials { get { return Get<SpecialManager>(); } }

	static bool Playing(string state) {
		return Ninja.GetComponent<Animator>().GetCurrentAnimatorStateInfo(0).IsName(state);
	}

	static float Field(string name) {
		// Reads a private float of the ninja's controller by reflection; a missing field or one of
		// another type makes the call throw.
		return (float)typeof(NinjaController).GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(Controller);
	}

	/// <summary>
	/// Runs at most seconds * 60 frames and checks after each one, so the default 2 gives 120
	/// frames and 0.1 gives 6; a condition already true still costs one frame, and false means it
	/// never came true.
	/// </summary>
	static bool Until(Func<bool> done, float seconds = 2) {
		for(int i = 0; i < seconds * 60; i++) {
			EngineHost.Frame();
			if(done()) {
				return true;
			}
		}
		return false;
	}

	static float NextJump() {
		// Waits first for the rise to end (vertical speed at or below zero), then for the next
		// takeoff, each with its own 2 s budget, and returns the upward speed on that takeoff's
		// first frame.
		Assert.True(Until(() => Body.velocity.y <= 0) && Until(() => Body.velocity.y > 0));
		return Body.velocity.y;
	}

	// A pickup or enemy of a fresh platform of that kind, the platform itself kept out of the way.
	static GameObject Spawn(int kind, string name) {
		// The prefab comes from the running level's SceneManager, so a run must be going, and kind
		// indexes its platform array.
		GameObject platform = (GameObject)UnityEngine.Object.Instantiate(Get<SceneManager>().platform[kind]);
		platform.transform.position = new Vector3(0, 500, 0);
		return platform.transform.Find(name).gameObject;
	}

	static void Touch(GameObject thing) {
		// Within 6 frames the thing must be gone (a collected pickup, which Unity's
		// destroyed-object check !thing sees) or the body must have turned kinematic, as it does
		// when an enemy strikes.
		thing.transform.position = Ninja.transform.position;
		Assert.True(Until(() => !thing || Body.isKinematic, 0.1f));
	}

	[Fact]
	public void StartingARunShowsTheHudAndSpendsTheSlotBoosters() {
		// Booster list entry 4 is IceTrap and entry 2 is Moneymaker, so the slots fill in click
		// order and each saved count drops by one at the start: 2 to 1 and 3 to 2.
		StartMenu("Coins", 0, "IceTrap", 2, "Moneymaker", 3);
		Click("Menu/PlayBtn");
		Click("Play/Scroll/Container/BoosterItem(Clone)#4/AddBtn");
		Click("Play/Scroll/Container/BoosterItem(Clone)#2/AddBtn");
		Click("Play/StartBtn");
		session.Wait(0.05f);
		Assert.True(Shown("Game"));
		Assert.Equal("0", TextOf("Game/Retina/MetersText"));
		Assert.Equal("0", TextOf("Game/Retina/CoinsText"));
		Assert.Equal("mini_IceTrap", SpriteOf("Game/Retina/item1"));
		Assert.Equal("mini_Moneymaker", SpriteOf("Game/Retina/item2"));
		Assert.Null(SpriteOf("Game/Retina/item3"));
		foreach(string panel in new[] { "Menu", "Options", "Shop", "Play", "BuyCoins", "BuyItem", "ItemManager" }) {
			Assert.Null(Get<UIManager>().Get(panel));
		}
		Assert.Equal(1, Count("Mapa"));
		Assert.Equal(5, Specials.IceTrapValue);
		Assert.True(Specials.Moneymaker);
		Assert.Equal(1, PlayerPrefs.GetInt("IceTrap"));
		Assert.Equal(2, PlayerPrefs.GetInt("Moneymaker"));
	}

	[Fact]
	public void PlatformsBackgroundsAndWallsAreStreamedAsTheCameraClimbs() {
		UnityEngine.Random.seed = 5;
		StartMenu();
		StartRun();
		Transform platforms = Find("Mapa/Platform").transform;
		Transform backgrounds = Find("Mapa/Background").transform;
		Transform walls = Find("Mapa/Sidewalls").transform;
		for(float y = 0; y <= 45; y += 0.25f) {
			Camera.main.transform.position = new Vector3(0, y, -10);
			EngineHost.Frame();
		}
		float[] ys = Heights(platforms);
		Assert.Equal(10, ys.Length);
		Assert.InRange(ys.Min(), 20, 45);
		Assert.InRange(ys.Max(), 65, 80);
		// Children are taken in rising order: with, say, 6 above 38, child 4 is the lowest of
		// them, and seed 5 makes it a Platform13 clone.
		Assert.Equal("Platform13(Clone)", platforms.GetChild(10 - ys.Count(y => y > 38)).name);
		Assert.True(Heights(backgrounds).Min() <= 45 && Heights(backgrounds).Max() > 45);
		Assert.True(Heights(walls).Max() > 45);
	}

	static float[] Heights(Transform parent) {
		return Enumerable.Range(0, parent.childCount).Select(i => parent.GetChild(i).position.y).ToArray();
	}

	[Fact]
	public void PlatformKindsFollowTheHeightAndPlatformsNarrow() {
		UnityEngine.Random.seed = 3;
		StartMenu();
		StartRun();
		SceneManager level = Get<SceneManager>();
		Func<int, int> next = meters => { Manager.CurrentMeters = meters; return level.PlatformRandom(); };
		Assert.Equal(13, next(10));
		// i / 4 is integer division: 400 picks over meters 10 to 109, four per meter; only these
		// 12 kinds appear and no two picks in a row both fall in 4 to 11.
		int[] low = Enumerable.Range(0, 400).Select(i => next(10 + i / 4)).ToArray();
		Assert.Equal(new[] { 0, 1, 2, 4, 5, 6, 7, 8, 9, 10, 11, 14 }, low.Distinct().OrderBy(k => k));
		for(int i = 1; i < low.Length; i++) {
			Assert.False(low[i] >= 4 && low[i] <= 11 && low[i - 1] >= 4 && low[i - 1] <= 11);
		}
		Assert.Equal(13, next(121));
		Assert.Equal(13, next(250));
		// Meters 300 to 309, forty picks each; kinds 13 and 14 never appear while 15 does, yet
		// single picks at 121, 250 and 361 give 13.
		int[] high = Enumerable.Range(0, 400).Select(i => next(300 + i / 40)).ToArray();
		Assert.DoesNotContain(13, high);
		Assert.DoesNotContain(14, high);
		Assert.Contains(15, high);
		Assert.Equal(13, next(361));

		// Scale is called on the prefabs themselves: kind 0 keeps full width even at 250, while
		// kind 1 is full at 50, between 0.65 and 0.85 at 150 and between 0.42 and 0.65 at 250.
		PlatformMove plain = level.platform[0].GetComponent<PlatformMove>();
		PlatformMove narrow = level.platform[1].GetComponent<PlatformMove>();
		plain.Scale(250);
		Assert.Equal(1, plain.pivot.localScale.x);
		narrow.Scale(50);
		Assert.Equal(1, narrow.pivot.localScale.x);
		narrow.Scale(150);
		Assert.InRange(narrow.pivot.localScale.x, 0.65f, 0.85f);
		narrow.Scale(250);
		Assert.InRange(narrow.pivot.localScale.x, 0.42f, 0.65f);
	}

	[Fact]
	public void NinjaLandsJumpsFollowsTheTiltAndTheCameraFollowsHim() {
		UnityEngine.Random.seed = 2;
		StartMenu();
		StartRun();
		Assert.Equal("sword_Katana", SpriteOf("Mapa/Ninja/Sword"));
		Assert.Equal("NinjaLevel1", Ninja.GetComponent<Animator>().runtimeAnimatorController.name);
		// Up to 6 s for the first landing above 5, then up to 15 frames for vertical speed to
		// reach exactly zero; the meters shown are the height truncated, so 7.9 gives 7.
		Assert.True(Until(() => Playing("End") && Ninja.transform.position.y > 5, 6));
		Assert.True(Until(() => Body.velocity.y == 0 && Playing("End"), 0.25f));
		session.Wait(0.05f);
		int meters = (int)Ninja.transform.position.y;
		Assert.Equal(meters, Manager.CurrentMeters);
		Assert.Equal(meters.ToString(), TextOf("Game/Retina/MetersText"));
		Assert.InRange(Camera.main.transform.position.y, meters - 3, meters + 3);
		Assert.True(NextJump() > 20 && Playing("Jump"));
		float x = Ninja.transform.position.x;
		// A tilt of -0.5 turns him left (x scale -1) and carries him more than a unit left within
		// 0.2 s; a full right tilt for 2 s turns him back and takes him to the right edge.
		session.Tilt(-0.5f);
		session.Wait(0.2f);
		Assert.Equal(-1, Ninja.transform.localScale.x);
		Assert.True(Ninja.transform.position.x < x - 1);
		session.Tilt(1);
		session.Wait(2);
		Assert.Equal(1, Ninja.transform.localScale.x);
		// Clamped to 5.5 before the frame's step of 1.75 * 8 / 60.
		Assert.InRange(Ninja.transform.position.x, 5.5f, 5.74f);
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void PickupsPayAndBoostTheJumpsAndBoostersStrengthenThem(bool boosted) {
		UnityEngine.Random.seed = 5;
		StartMenu("Moneymaker", 1, "FasterThanLightening", 1, "MasterJumper", 1);
		StartRun(boosted ? new[] { 2, 3, 0 } : new int[0]);
		// Booster entries 2, 3 and 0 are Moneymaker, FasterThanLightening and MasterJumper: the
		// jump gains 4 and each coin pays 2, so boosted the plain coin plus SuperMoney add 22.
		int extra = boosted ? 4 : 0, pay = boosted ? 2 : 1;
		Assert.Equal(22 + extra, NextJump());
		Assert.True(Until(() => Playing("End") && Body.velocity.y == 0));
		int coins = Manager.CurrentCoins;
		Touch(Spawn(0, "Coin"));
		Assert.Equal(coins + pay, Manager.CurrentCoins);
		Touch(Spawn(13, "Rice"));
		// Read just after the pickup, when up to 6 frames (0.1 s) of the 4 or 12 may have run
		// down.
		Assert.InRange(Field("RiceTimer"), boosted ? 11.9f : 3.9f, boosted ? 12 : 4);
		Assert.Equal(26 + extra, NextJump());
		Assert.NotNull(Find("Mapa/Ninja/Trail(Clone)"));
		Touch(Spawn(14, "SuperMoney"));
		Assert.Equal(26 + extra, Body.velocity.y);
		Assert.Equal(coins + 11 * pay, Manager.CurrentCoins);
		session.Wait(0.05f);
		Assert.Equal((coins + 11 * pay).ToString(), TextOf("Game/Retina/CoinsText"));
	}

	[Fact]
	public void TouchingAnEnemyFreezesTheNinjaForAStrikeThatHeWins() {
		UnityEngine.Random.seed = 5;
		StartMenu();
		StartRun();
		GameObject enemy = Spawn(4, "Samurai");
		Touch(enemy);
		Vector3 held = Ninja.transform.position;
		// A strike holds him kinematic and in place; once the enemy is destroyed he leaves with
		// the plain jump speed of 22.
		Assert.True(Body.isKinematic && Playing("Strike"));
		session.Wait(0.1f);
		Assert.Equal(held, Ninja.transform.position);
		Assert.True(Until(() => !enemy, 1));
		Assert.False(Body.isKinematic);
		Assert.Equal(22, Body.velocity.y);
	}

	// At 4000 m a fight is lost without help; each booster settles it its own way, only once.
	[Theory]
	[InlineData(-1, false, true, null)]
	[InlineData(5, true, false, "mini_KillerInstinct")]
	[InlineData(4, true, false, "mini_IceTrap")]
	[InlineData(6, false, false, null)]
	public void FightsAreSettledOnceByTheBoosters(int booster, bool enemyGone, bool dies, string icon) {
		// Rows: no booster loses; 5 (KillerInstinct) and 4 (IceTrap) remove the enemy and keep
		// their icon; 6 leaves the enemy, the ninja lives and the slot icon goes.
		UnityEngine.Random.seed = 5;
		StartMenu("IceTrap", 1, "KillerInstinct", 1, "HeartOfSurvivor", 1);
		StartRun(booster < 0 ? new int[0] : new[] { booster });
		Manager.CurrentMeters = 4000;
		GameObject enemy = Spawn(4, "Samurai");
		Touch(enemy);
		float top = Ninja.transform.position.y, held = top;
		// top tracks the highest point over up to 60 frames; a rise of more than 3 above where he
		// was held means the fight was won and he jumped on.
		Until(() => (top = Math.Max(top, Ninja.transform.position.y)) > 99, 1);
		Assert.Equal(!dies, top > held + 3);
		Assert.Equal(enemyGone, !enemy);
		Assert.Equal(dies, Playing("Die") && !Ninja.collider2D.enabled);
		Assert.Equal(icon, SpriteOf("Game/Retina/item1"));
		// A surviving enemy is made to finish an attack again and must still exist 0.1 s later.
		if(enemy) {
			enemy.GetComponent<Enemy>().AttackFinish(0);
			session.Wait(0.1f);
			Assert.True(enemy);
		}
	}

	[Fact]
	public void SpecialsAreTakenFromTheSlotBoosterIds() {
		StartMenu();
		SpecialManager specials = Specials;
		// Expected values per ID 0 to 6 with only that booster slotted: the four flags as 1, then
		// IceTrap 5, KillerInstinct 3 and HeartOfSurvivor 1; ID 4 gives 0,0,0,0,5,0,0.
		int[] full = { 1, 1, 1, 1, 5, 3, 1 };
		for(int id = 0; id < 7; id++) {
			Manager.currentBooster = new Item[] { null, new Item { ID = id }, null };
			specials.Refresh();
			int[] values = { specials.MasterJumper ? 1 : 0, specials.FakeDeath ? 1 : 0, specials.Moneymaker ? 1 : 0,
				specials.FasterThanLightening ? 1 : 0, specials.IceTrapValue, specials.KillerInstictValue, specials.HeartOfSurvivorValue };
			Assert.Equal(Enumerable.Range(0, 7).Select(i => i == id ? full[i] : 0), values);
		}
	}
}
