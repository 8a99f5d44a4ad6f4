/*
 * Plays the hub town through the Host: the area menu, talking, a quest accepted and handed in, an
 * odd job, and the mission menu with its zone panel. It also checks quests, job days and speech
 * text directly on the data classes. OpenTown resets menu input, starts the host, and sets the
 * theme and saved money before loading the town. Press then waits out sliding buttons and typed
 * speech, so Buttons, Said and Screen read a settled last frame. The quest test also quits and
 * starts a new Host on the same prefs file to check what was saved.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The RPG hub town: area menu, talking, quests, odd jobs and the mission menu.
public class RPGTownTests
{
	Host host = new Host();

	// Warning scene (loads inventory, quests, fonts), then the town of the given area with the given money.
	void OpenTown(int theme = ScoreKeeper.THEME_FOREST, int money = 0)
	{
		MenuInputManager.physicalControlsActive = false;
		MenuInputManager.ClearStatus();
		host.Start();
		ScoreKeeper.levelTheme = theme;
		// Money is loaded, set and saved before the town loads, so the scene and any later reload
		// see the same amount that Money() is compared with.
		ShopSettings.getInstance().load();
		ShopSettings.getInstance().playerMoney = money;
		ShopSettings.getInstance().save();
		host.Load("rpg scene");
		host.Wait(1.5);
	}

	// Clicks a button, then lets the buttons slide and the speech type out.
	void Press(string caption, double seconds = 1.5)
	{
		Assert.True(host.Click(caption), "no button " + caption);
		host.Wait(seconds);
	}

	string Screen()
	{
		return host.ScreenText();
	}

	// Every label of the last frame, the speech bubble's lines joined back into sentences.
	static string Said()
	{
		// Joining the labels with spaces lets a sentence wrapped over several bubble lines be
		// matched whole.
		return string.Join(" ", EngineRuntime.LastFrameGUI.Where(c => c.kind == "Label").Select(c => c.text));
	}

	static string[] Buttons()
	{
		// Buttons with an empty caption are dropped, so only captioned choices are compared, in
		// drawing order.
		return EngineRuntime.LastFrameGUI.Where(c => c.kind == "Button" && c.text != "").Select(c => c.text).ToArray();
	}

	static int Money()
	{
		return ShopSettings.getInstance().playerMoney;
	}

	[Fact]
	public void AreaMenuShowsItsChoicesAndLeaveGoesBackToTheMap()
	{
		OpenTown();
		// The exact order of the area menu's choices is checked.
		Assert.Equal(new[] { "Fly Mission", "Shop", "Talk", "Quests/Inventory", "Leave", "Options" }, Buttons());
		Assert.Contains("\"Forest\"", Screen());

		Press("Leave", 2.5);
		Assert.Equal("World Map Scene", EngineRuntime.CurrentScene);
	}

	[Fact]
	public void TalkShowsThePortraitTypesTheGreetingAndByeReturnsToTheList()
	{
		OpenTown();
		Assert.True(host.Click("Talk"));
		host.Frame();
		Press("Leave");   // while the buttons slide out: Talk's press stands
		// After Talk, the two NPCs of the forest area are listed, with Back last.
		Assert.Equal(new[] { "Hajime", "Maalik", "Back" }, Buttons());

		Press("Hajime", 2.5);
		// ScreenText(true) includes drawn textures, here the chosen NPC's portrait.
		Assert.Contains("RPGAssets/NPCs/Hajime", host.ScreenText(true));
		// Either greeting is accepted. The Said() text is the failure message.
		Assert.True(Said().Contains("Welcome to our village, pilot.") || Said().Contains("Ah, the pilot!"), Said());

		Press("The shrine?", 2);
		Assert.Contains("I have kept this shrine for forty years.", Said());
		Press("I see", 2);
		Assert.Contains("Any work?", Buttons());

		Press("Bye", 2);
		Assert.Equal(new[] { "Hajime", "Maalik", "Back" }, Buttons());
		Press("Back");
		Assert.Contains("Fly Mission", Buttons());
	}

	[Fact]
	public void AcceptingAndHandingInAQuestPaysTakesTheLootAndSurvivesARestart()
	{
		string prefs = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".prefs");
		host = new Host(prefs);
		// Worked amounts: money 10 + reward 150 = 160. Cedar 4 − 3 = 1. Mahogany 1 − 1 = 0.
		OpenTown(money: 10);
		Inventory.ClearAll();
		Inventory.AddItem(InventoryDictionary.CEDAR, 4);
		Inventory.AddItem(InventoryDictionary.MAHOGANY, 1);
		Press("Talk");
		Press("Hajime", 2.5);
		Assert.DoesNotContain("Here's the wood", Buttons());   // not started yet

		Press("Need a hand?", 2.5);
		Press("I'm on it");
		Assert.Contains("You Started a New Quest!", Screen());
		Assert.Contains("Hajime needs 3 Cedar and 1 Mahogany", Screen());
		Press("OK", 2.5);
		// Once the quest has started, its offer is no longer shown.
		Assert.DoesNotContain("Need a hand?", Buttons());

		Press("Here's the wood");
		Assert.Contains("Quest Complete!", Screen());
		Assert.Contains("Rewards: 150 credits, Old Key", Screen());
		Assert.Equal(160, Money());
		Assert.Equal(1, Inventory.GetQuantityOfItem(InventoryDictionary.CEDAR));
		Assert.False(Inventory.HasItem(InventoryDictionary.MAHOGANY, 1));
		Press("OK", 2.5);
		// After completion, the hand-in choice is gone as well.
		Assert.DoesNotContain("Here's the wood", Buttons());
		host.Quit();

		// A new Host on the same prefs file checks that completion, money and inventory were
		// saved, including the Old Key reward.
		host = new Host(prefs);
		host.Start();
		ShopSettings.getInstance().load();
		// Deleted before the asserts, so a failing assert leaves no temp file behind.
		File.Delete(prefs);
		Assert.True(QuestLog.GetQuest(0).opened && QuestLog.GetQuest(0).completed);
		Assert.Equal(160, Money());
		Assert.True(Inventory.HasItem(InventoryDictionary.OLD_KEY, 1));
		Assert.Equal(1, Inventory.GetQuantityOfItem(InventoryDictionary.CEDAR));
	}

	[Fact]
	public void OddJobShowsTheWorkPaysAndReturnsToTheConversation()
	{
		OpenTown(money: 5);
		Press("Talk");
		Press("Maalik", 2.5);
		Press("Any work?", 2);
		// The job's pay is quoted in the offer.
		Assert.Contains("25 credits?", Said());

		Press("Do it");
		Assert.Contains("Loading logs onto Maalik's cart...", Screen());
		// The job runs about 4.5 seconds before it pays: 5 + 25 = 30.
		host.Wait(4.5);
		Assert.Contains("Got 25 credits!", Screen());
		Assert.Equal(30, Money());

		host.Wait(2.5);
		Assert.Contains("Any work?", Buttons());
		// A second ask on the same day is refused, offers no Do it and pays nothing.
		Press("Any work?", 2);
		Assert.Contains("The cart is full for today.", Said());
		Assert.DoesNotContain("Do it", Buttons());
		Assert.Equal(30, Money());
	}

	[Fact]
	public void FlyMissionShowsTheZonePanelAndYesFliesWithTheShopsHealth()
	{
		OpenTown();
		ShopSettings.getInstance().shopItemRecords[0].purchased = ShopSettings.getInstance().shopItemRecords[0].active = true;
		// Zeroed, so the 8 checked after Yes comes from the active item 0 at takeoff.
		ScoreKeeper.startingHealth = 0;
		Press("Fly Mission");
		// A zone button's caption holds the zone's high score on a second line.
		Assert.Contains("Zone 1\nHI: 0", Buttons());
		Assert.Contains("Back", Buttons());
		Assert.Contains("Medals/Blank Medal", host.ScreenText(true));

		Press("Zone 1");
		string panel = Screen();
		Assert.Contains("Forest Zone 1", panel);
		Assert.Contains("Enemy Strength: Lowest", panel);
		Assert.Contains("Your Top Score For This Mission: 0", panel);
		// In Screen() text the two loot names are separated by a backslash-n, while Buttons()
		// captions hold a real newline.
		Assert.Contains("Cedar\\nRubber Sap", panel);
		Assert.Equal(new[] { "Yes", "No" }, Buttons());

		Press("Yes", 2.5);
		Assert.Equal("test scene", EngineRuntime.CurrentScene);
		Assert.Equal(8, ScoreKeeper.startingHealth);   // the Extra Heart's
		// Zone 1 flies at difficulty 0.
		Assert.Equal(0, ScoreKeeper.difficultyLevel);
	}

	[Fact]
	public void HandInIsRefusedWithoutEveryItem()
	{
		OpenTown(money: 0);
		Inventory.ClearAll();
		// Two rubber sap are held, so one required item is missing.
		Inventory.AddItem(InventoryDictionary.RUBBER_SAP, 2);   // Maalik also wants 1 Brass
		QuestLog.startQuest(1);

		Press("Talk");
		Press("Maalik", 2.5);
		// The hand-in choice is hidden while an item is missing.
		Assert.DoesNotContain("Here are the parts", Buttons());

		// Called directly, so the rule also holds below the UI: the quest stays open, nothing is
		// paid and the sap is kept.
		QuestLog.completeQuest(1);
		Assert.False(QuestLog.GetQuest(1).completed);
		Assert.Equal(0, Money());
		Assert.Equal(2, Inventory.GetQuantityOfItem(InventoryDictionary.RUBBER_SAP));
	}

	[Fact]
	public void JobIsOfferedOnceADayAndTheDayIsSavedWithTheScene()
	{
		host.Start();
		// Yesterday's date in the yyyy-MM-dd form makes today's job available.
		PlayerPrefs.SetString("NPC_Blake_JobDay", DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd"));
		RPGNPC blake = new RPGNPCData().getNPCByName("Blake");
		Assert.True(blake.isJobAvailable());

		RPGScene waterfront = new RPGScene("Waterfront", "RPGAssets/Waterfront");
		waterfront.addNPC(blake);
		blake.registerDoingJobForToday();
		Assert.False(blake.isJobAvailable());
		// Saving the scene must store the job day, so NPC data built afresh sees the job already
		// done.
		waterfront.save();
		Assert.False(new RPGNPCData().getNPCByName("Blake").isJobAvailable());
	}

	[Fact]
	public void LockedZonesAreLeftOutOfTheMissionMenuAndNoGoesBackToIt()
	{
		host.Start();
		// Zones 0 and 1 stay unlocked and zones 2 to 4 are locked, so the menu lists only two
		// zones.
		for (int zone = 0; zone < 5; zone++)
			ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, zone] = zone >= 2;
		host.Load("rpg scene");
		host.Wait(1.5);

		Press("Fly Mission");
		Assert.Equal(new[] { "Zone 1\nHI: 0", "Zone 2\nHI: 0", "Back" }, Buttons());
		Press("Zone 2");
		// The second zone is rated Low, against Lowest for the first.
		Assert.Contains("Enemy Strength: Low\\n", Screen());
		Press("No");
		// No returns to the zone list, not to the area menu.
		Assert.Equal(new[] { "Zone 1\nHI: 0", "Zone 2\nHI: 0", "Back" }, Buttons());
		Press("Back");
		Assert.Contains("Fly Mission", Buttons());
	}

	[Fact]
	public void EachAreaHasItsPeopleAndTheirQuestsAskForThatAreasLoot()
	{
		// Each entry holds a theme, its NPC names in button order, and the quest indices those
		// NPCs give.
		var areas = new[] {
			(ScoreKeeper.THEME_CITY, new[] { "Diamond", "Kusum", "Jared" }, new[] { 2, 3, 4 }),
			(ScoreKeeper.THEME_OCEAN, new[] { "Mary", "Blake" }, new[] { 5, 6 }),
			(ScoreKeeper.THEME_FOREST, new[] { "Hajime", "Maalik" }, new[] { 0, 1 }),
		};
		foreach (var (theme, people, quests) in areas)
		{
			// A fresh Host for each area, since OpenTown starts the host again.
			host = new Host();
			OpenTown(theme);
			Press("Talk");
			Assert.Equal(people.Concat(new[] { "Back" }), Buttons());

			// The loot lists of zones 0 to 4 are joined. Each required item's description must
			// appear followed by a newline, so a name that is only the start of a longer one does
			// not match.
			string loot = string.Concat(Enumerable.Range(0, 5).Select(z => MissionDataManager.GetLootListForMission(theme, z)));
			foreach (int q in quests)
				foreach (InventoryItem item in QuestLog.GetQuest(q).requiredItems)
					Assert.Contains(item.description + "\n", loot);
		}
	}

	[Fact]
	public void EverySpeechFitsTheBubble()
	{
		OpenTown();
		RPGNPCData data = new RPGNPCData();
		foreach (string name in new[] { "Diamond", "Kusum", "Jared", "Mary", "Blake", "Hajime", "Maalik" })
		{
			RPGNPC npc = data.getNPCByName(name);
			// For nodes 0 to 5 of each NPC, the bubble's non-empty lines joined with spaces must
			// equal the full speech text, so wrapping drops or changes no word.
			for (int node = 0; node < 6; node++)
			{
				npc.switchToConversationNode(node);
				Assert.Equal(npc.getCurrentSpeechBubbleText(), string.Join(" ", npc.currentSpeechBubble.lines.Where(l => l != "")));
			}
		}
	}
}
