/*
 * Drives the options, credits, main menu and tutorial scenes through the Host and checks the saved
 * state they leave in ShopSettings, Inventory, QuestLog, ScoreKeeper and PlayerPrefs. Each test
 * starts the host before anything else. MakeProgress writes one known set of progress: the wipe
 * test expects all of it reset, and the restart test expects all of it read back from a prefs
 * file. Scene changes are awaited by polling EngineRuntime.CurrentScene, and screen text comes
 * from the GUI calls recorded for the last frame. These tests change static game state, so the
 * assembly turns off parallel test runs.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// Options, delete player data, the main menu, the tutorial and progress kept on a restart,
// and the rules under them: what a wipe resets, the music setting read by the mission, the return scene.
public class OptionsTests
{
	Host host = new Host();

	/// <summary>
	/// xUnit builds a new instance for each test, so this clears the static menu-input settings a
	/// previous test may have left set.
	/// </summary>
	public OptionsTests()
	{
		MenuInputManager.physicalControlsActive = false;
		MenuInputManager.ClearStatus();
	}

	string Screen()
	{
		return host.ScreenText();
	}

	/// <summary>
	/// Polls in 1/60-second waits until the scene is current or the deadline passes, asserts the
	/// scene, then waits 0.7 seconds more before the caller reads or clicks.
	/// </summary>
	void WaitForScene(string scene, double seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (EngineRuntime.CurrentScene != scene && DateTime.Now < end) host.Wait(1.0 / 60);
		Assert.Equal(scene, EngineRuntime.CurrentScene);
		host.Wait(0.7);
	}

	void ClickAndWait(string text)
	{
		// The caption is the failure message when no button was clicked. The frame after the click
		// lets its effect show in the recorded GUI.
		Assert.True(host.Click(text), text);
		host.Frame();
	}

	bool Playing(string prefab)
	{
		// GameObjects returns a copy of the list, so objects created during the query do not
		// disturb it.
		return EngineRuntime.GameObjects.Any(go => go.name.StartsWith(prefab) && go.audio.isPlaying);
	}

	// Money, a purchase, an item, a quest, a high score, a medal and an unlock, all saved.
	static void MakeProgress()
	{
		ShopSettings shop = ShopSettings.getInstance();
		shop.playerMoney = 900;
		// Item 0 is bought and active and item 1 is unlocked, so the wipe test can see each one
		// return to its default.
		shop.shopItemRecords[0].purchased = shop.shopItemRecords[0].active = true;
		shop.shopItemRecords[1].locked = false;
		shop.save();
		Inventory.AddItem(InventoryDictionary.CEDAR, 2);
		Inventory.Save();
		QuestLog.startQuest(0);
		QuestLog.Save();
		ScoreKeeper.missionHighScores[ScoreKeeper.THEME_FOREST, 0] = 5000;
		ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, 1] = false;
		ScoreKeeper.setGradeForLevel(ScoreKeeper.THEME_FOREST, 0, (int)ScoreKeeper.Grade.B);
		ScoreKeeper.Save();
	}

	[Fact]
	public void OptionsFromTheAreaMenuToggleMusicShowCreditsAndGoBack()
	{
		host.Start();
		ScoreKeeper.levelTheme = ScoreKeeper.THEME_FOREST;
		host.Load("rpg scene");
		host.Wait(1.5);
		ClickAndWait("Options");
		WaitForScene("options scene", 4);

		// Music reads as ON when no key is saved, and the caption shows the current value, so the
		// toggle is checked from either starting state.
		string music = PlayerPrefs.GetString("Music", "ON");
		ClickAndWait("MUSIC: " + music);
		Assert.Contains("MUSIC: " + (music == "ON" ? "OFF" : "ON"), Screen());

		ClickAndWait("Credits");
		WaitForScene("credits scene", 1);
		Assert.Contains("Infinite City 2", Screen());
		// A click at the centre of a 1024x768 screen leaves the credits.
		host.ClickAt(512, 384);
		WaitForScene("options scene", 2);

		ClickAndWait("BACK");
		WaitForScene("rpg scene", 2);
	}

	[Fact]
	public void TheMissionStartsItsMusicOnlyWhenMusicIsOn()
	{
		host.Start();
		ScoreKeeper.levelTheme = ScoreKeeper.THEME_FOREST;
		// Music is set before each Load because the mission reads it when the scene loads.
		PlayerPrefs.SetString("Music", "OFF");
		host.Load("test scene");
		Assert.False(Playing("ForestThemePlayer"));

		PlayerPrefs.SetString("Music", "ON");
		host.Load("test scene");
		Assert.True(Playing("ForestThemePlayer"));
	}

	[Fact]
	public void DeletingPlayerDataRestartsAsANewPlayer()
	{
		host.Start();
		MakeProgress();
		ShopSettings shop = ShopSettings.getInstance();

		host.Load("options scene");
		host.Wait(0.7);
		ClickAndWait("DELETE PLAYER DATA");
		Assert.Contains("ARE YOU SURE", Screen());
		// NO must close the confirmation without wiping anything. Only the second attempt
		// confirms.
		ClickAndWait("NO");
		ClickAndWait("DELETE PLAYER DATA");
		ClickAndWait("YES");
		Assert.Contains("DATA DELETED", Screen());
		ClickAndWait("OK");
		Assert.Equal("warning scene", EngineRuntime.CurrentScene);

		// The shop reference was taken before the wipe, so these checks need that same instance
		// reset, not only its saved copy.
		Assert.Equal(0, shop.playerMoney);
		Assert.False(shop.shopItemRecords[0].purchased);
		Assert.True(shop.shopItemRecords[1].locked);
		// With nothing bought or active, a new player's starting health is 6.
		Assert.Equal(6, shop.startingHealth);
		Assert.Empty(Inventory.items);
		Assert.Empty(QuestLog.GetStartedQuests());
		Assert.Equal(0, ScoreKeeper.missionHighScores[ScoreKeeper.THEME_FOREST, 0]);
		Assert.True(ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, 1]);
		Assert.Equal(0, ScoreKeeper.getGradeForLevel(ScoreKeeper.THEME_FOREST, 0));
	}

	[Fact]
	public void MainMenuStartsOpensOptionsAndCreditsAndTheWebSite()
	{
		host.Start();
		host.Load("MainMenuBehaviour");
		ClickAndWait("WEB SITE");
		Assert.Contains("http://www.game-studio.example", EngineRuntime.Transcript.ToString());

		ClickAndWait("CREDITS");
		WaitForScene("credits scene", 1);

		host.Load("MainMenuBehaviour");
		// BACK in the options goes to lastSceneVisited, so it is set before OPTIONS is pressed.
		ScoreKeeper.lastSceneVisited = "World Map Scene";
		ClickAndWait("OPTIONS");
		WaitForScene("options scene", 1);
		ClickAndWait("BACK");
		WaitForScene("World Map Scene", 2);

		host.Load("MainMenuBehaviour");
		ClickAndWait("START GAME");
		WaitForScene("World Map Scene", 1);
		Assert.Contains("Choose An Area", Screen());
	}

	[Fact]
	public void TutorialClickStartsAMissionWithTheShopsStartingHealth()
	{
		host.Start();
		ShopSettings.getInstance().shopItemRecords[0].purchased = ShopSettings.getInstance().shopItemRecords[0].active = true;
		// Zeroed, so the 8 checked below can only come from the tutorial's start, with item 0
		// bought and active.
		ScoreKeeper.startingHealth = 0;
		host.Load("TutorialScreenBehaviour");
		Assert.Contains("USE THE ARROW KEYS", Screen());
		host.ClickAt(512, 384);
		WaitForScene("test scene", 1);
		Assert.Equal(8, ScoreKeeper.startingHealth);   // the Extra Heart's
		Assert.Contains("SCORE", Screen());
	}

	[Fact]
	public void ProgressSurvivesARestartWithAPrefsFile()
	{
		// A unique temp file keeps other runs' prefs out. It is deleted in the finally block
		// whatever the outcome.
		string file = Path.Combine(Path.GetTempPath(), "ic2-" + Guid.NewGuid().ToString("N") + ".prefs");
		try
		{
			host = new Host(file);
			host.Start();
			MakeProgress();
			host.Quit();

			// A new process: nothing but the file remembers.
			PlayerPrefs.DeleteAll();
			// The shop is reloaded from the cleared prefs and the inventory is emptied, so only
			// the file can restore progress.
			ShopSettings.getInstance().load();
			Inventory.ClearAll();
			host = new Host(file);
			host.Start();
			// Loaded again after Start to read what the new host brought back from the file.
			ShopSettings.getInstance().load();

			Assert.Equal(900, ShopSettings.getInstance().playerMoney);
			Assert.True(ShopSettings.getInstance().shopItemRecords[0].purchased);
			Assert.Equal(2, Inventory.GetQuantityOfItem(InventoryDictionary.CEDAR));
			Assert.Contains(QuestLog.GetQuest(0), QuestLog.GetStartedQuests());
			Assert.Equal(5000, ScoreKeeper.missionHighScores[ScoreKeeper.THEME_FOREST, 0]);
			Assert.False(ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, 1]);
			Assert.Equal((int)ScoreKeeper.Grade.B, ScoreKeeper.getGradeForLevel(ScoreKeeper.THEME_FOREST, 0));
		}
		finally
		{
			File.Delete(file);
		}
	}
}
