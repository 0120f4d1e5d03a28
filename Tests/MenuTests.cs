/*
 * Checks start-up by screen size, the splash, main menu navigation, saving options, the UIManager
 * panel calls, button presses and the music. Prefs are deleted only when the test object is made,
 * so a second StartMenu in one test acts as a restart that keeps what was saved.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class MenuTests : GameTest {

	[Theory]
	[InlineData(768, 1024, "Retina")]
	[InlineData(640, 960, "SD")]
	[InlineData(720, 1280, "HD")]
	public void StartPicksTheScreenFamilyAndLoadsItsMenu(int width, int height, string family) {
		// Screen size alone picks the loader: 768x1024 Retina, 640x960 SD, 720x1280 HD.
		Start(width, height);
		session.Wait(0.1f);
		Assert.Equal(family, Get<Loader>().name);
		Assert.NotNull(Find("Splash"));
		Assert.Equal(1, Count("Loader"));
	}

	[Fact]
	public void SplashMakesThePanelsAndConnectsTheStore() {
		Start();
		// The splash is still up at 2 s and removed by 3 s, leaving the menu shown, the shop
		// hidden and BuyCoins at z -0.5 in front of the shop.
		session.Wait(2);
		Assert.True(Shown("Splash"));
		session.Wait(1);
		Assert.Null(Find("Camera/UI").transform.Find("Splash"));
		Assert.True(Shown("Menu"));
		Assert.False(Shown("Shop"));
		Assert.Equal(-0.5f, Find("BuyCoins").transform.localPosition.z);
		Assert.Equal(0f, Find("Shop").transform.localPosition.z);
		Assert.Contains("Store stand-in: no store to connect to", Log);
	}

	[Fact]
	public void MainMenuButtonsOpenTheirPanelsAndExitQuits() {
		foreach(string panel in new string[] { "Play", "Shop", "Options" }) {
			StartMenu();
			Click("Menu/" + panel + "Btn");
			Assert.True(Shown(panel));
			Assert.False(Shown("Menu"));
		}
		// The loop ends with Options open, so the hidden menu's exit does nothing until a restart
		// shows it.
		Click("Menu/ExitBtn");
		Assert.False(EngineHost.QuitRequested);
		StartMenu();
		Click("Menu/ExitBtn");
		Assert.True(EngineHost.QuitRequested);
	}

	[Fact]
	public void OptionsAreSavedOnLeavingAndSilenceMusicAndClicks() {
		StartMenu();
		Click("Menu/OptionsBtn");
		Assert.True(Shown("Options/MusicActiveBtn"));
		Assert.False(Shown("Options/MusicDisactiveBtn"));
		Click("Options/MusicActiveBtn");
		Click("Options/SoundActiveBtn");
		// Toggles are saved only on leaving: Music still reads its default of 1 here.
		Assert.Equal(1, PlayerPrefs.GetInt("Music", 1));
		Click("Options/MenuBtn");
		Assert.Equal(0, PlayerPrefs.GetInt("Music"));
		Assert.Equal(0, PlayerPrefs.GetInt("Sound"));
		Assert.True(Get<LoadAudioInStart>().GetComponent<AudioSource>().mute);

		StartMenu();
		Assert.True(Get<LoadAudioInStart>().GetComponent<AudioSource>().mute);
		// With Sound saved off, a click makes no ClickSound clone.
		int sounds = Count("ClickSound(Clone)");
		Click("Menu/OptionsBtn");
		Assert.Equal(sounds, Count("ClickSound(Clone)"));
		Assert.False(Shown("Options/MusicActiveBtn"));
		Assert.True(Shown("Options/MusicDisactiveBtn"));
		Assert.True(Shown("Options/SoundDisactiveBtn"));
		Click("Options/MusicDisactiveBtn");
		Click("Options/MenuBtn");
		session.Wait(0.1f);
		Assert.False(Get<LoadAudioInStart>().GetComponent<AudioSource>().mute);
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
	}

	[Fact]
	public void UIManagerMakesPanelsHiddenAndShowsThemWithOnShow() {
		StartMenu("Sound", 0);
		UIManager ui = Get<UIManager>();
		// Unity destroys objects after the frame, so the waits let the old panel go before it is
		// made again or looked up.
		ui.Inst("Limit", -0.5f);
		ui.Destroy("Limit");
		session.Wait(0.1f);
		ui.Inst("Limit", -0.5f);
		GameObject limit = ui.Get("Limit");
		Assert.Equal("Limit", limit.name);
		Assert.False(limit.activeSelf);
		Assert.Equal(new Vector3(0, 0, -0.5f), limit.transform.localPosition);
		ui.Set("Options", true);
		// Showing Options refreshes its buttons from the saved Sound 0.
		Assert.True(Shown("Options/SoundDisactiveBtn"));
		ui.Set("Options", false);
		Assert.False(Shown("Options"));
		ui.Destroy("Options");
		session.Wait(0.1f);
		Assert.Null(ui.Get("Options"));
	}

	[Fact]
	public void ButtonsShowPressedStateClickAndSendTheirMessage() {
		StartMenu();
		int sounds = Count("ClickSound(Clone)");
		EngineHost.MousePosition = Camera.main.WorldToScreenPoint(Find("Menu/ShopBtn").transform.position);
		EngineHost.MouseButton = true;
		EngineHost.Frame();
		Assert.Equal("ShopBtn_pressed", SpriteOf("Menu/ShopBtn"));
		// A release while two touches are down sends no click, though the pressed sprite is
		// restored.
		EngineHost.Touches.AddRange(new Touch[] { new Touch(), new Touch() });
		EngineHost.MouseButton = false;
		EngineHost.Frame();
		Assert.True(Shown("Menu"));
		Assert.Equal("ShopBtn", SpriteOf("Menu/ShopBtn"));
		EngineHost.Touches.Clear();

		Click("Menu/ShopBtn");
		Assert.True(Shown("Shop"));
		Assert.Equal(sounds + 1, Count("ClickSound(Clone)"));

		// With no target the click leaves the shop open and logs the button name.
		Find("Shop/ExitBtn").GetComponent<ButtonMessage>().target = null;
		Click("Shop/ExitBtn");
		Assert.True(Shown("Shop"));
		Assert.Contains("Btn: ExitBtn nie ma", Log);
	}

	[Fact]
	public void BackgroundMusicPlaysAClipOfItsList() {
		StartMenu();
		LoadAudioInStart music = Get<LoadAudioInStart>();
		AudioSource source = music.GetComponent<AudioSource>();
		Assert.True(source.isPlaying);
		Assert.False(source.mute);
		Assert.Contains(source.clip, new List<AudioClip>(music.clip));
	}

	[Fact]
	public void ExampleButtonConnectsToPlayServices() {
		Start(768, 1024, "JSUseExample");
		// Screen points: (400, 500) misses the button, (110, 919) hits it.
		session.Click(new Vector3(400, 500, 0));
		Assert.DoesNotContain("Player Connected Event received", Log);
		session.Click(new Vector3(110, 919, 0));
		Assert.Contains("Player Connected Event received", Log);
	}
}
