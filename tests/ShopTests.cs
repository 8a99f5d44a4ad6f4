/*
 * Runs the shop and the quests/inventory screen through the Host harness. OpenTown seeds the saved
 * money and loads the town, and Open clicks an area button and waits out its transition. Screen
 * draws a frame before reading, so the text reflects the last click. Buttons are clicked by text,
 * while page and sale-quantity arrows are clicked at the centres of rects from ScreenFitter.
 * Outcomes are checked both on screen and in PlayerPrefs, and the last two tests exercise
 * ShopSettings directly after wiping PlayerPrefs.
 */
using UnityEngine;
using Xunit;

// The shop (ShopBehaviour + ShopSettings) and the quests/inventory screen, opened from the area menu.
public class ShopTests
{
	readonly Host host = new Host();

	// Warning scene (loads inventory, quests, fonts), then the hub town's area menu.
	void OpenTown(int money)
	{
		MenuInputManager.physicalControlsActive = false;
		MenuInputManager.ClearStatus();
		host.Start();
		// Loaded first so the other saved settings come from storage, then saved so the town reads
		// the chosen money.
		ShopSettings.getInstance().load();
		ShopSettings.getInstance().playerMoney = money;
		ShopSettings.getInstance().save();
		host.Load("rpg scene");
		host.Wait(2);
	}

	void Open(string areaButton)
	{
		Assert.True(host.Click(areaButton));
		host.Wait(1.5);
	}

	void ClickRect(Rect r)
	{
		// Clicking the centre lands inside the rect whatever its size.
		host.ClickAt(r.x + r.width / 2, r.y + r.height / 2);
	}

	// The frame after a click shows its outcome.
	string Screen()
	{
		host.Frame();
		return host.ScreenText();
	}

	static ShopItemRecord Item(int i)
	{
		// Record 0 is Extra Heart and record 1 Score Doubler, as the buying test shows.
		return ShopSettings.getInstance().shopItemRecords[i];
	}

	[Fact]
	public void BuyingLocksPricesTogglesPagesAndSavesOnDone()
	{
		OpenTown(300);
		Open("Shop");
		Assert.Contains("Credits: 300", Screen());
		Assert.Contains("Page 1 OF 2", Screen());
		Assert.Contains("100 CREDITS", Screen());
		Assert.Contains("LOCKED", Screen());

		// host.Click still returns true because the button exists; being locked, it opens no
		// purchase prompt.
		Assert.True(host.Click("Score Doubler"));        // locked: nothing happens
		Assert.DoesNotContain("DO YOU WANT TO PURCHASE", Screen());

		Assert.True(host.Click("Extra Heart"));
		Assert.Contains("DO YOU WANT TO PURCHASE", Screen());
		Assert.True(host.Click("YES"));
		Assert.Contains("Credits: 200", Screen());
		// Buying record 0 marks it purchased and active and unlocks record 1.
		Assert.True(Item(0).purchased && Item(0).active);
		Assert.False(Item(1).locked);

		Assert.True(host.Click("Extra Heart"));          // bought: toggles
		Assert.False(Item(0).active);
		Assert.Contains("Extra Heart\\nOFF", Screen());
		host.Click("Extra Heart");
		Assert.True(Item(0).active);

		Assert.True(host.Click("Score Doubler"));        // 250 > 200
		Assert.Contains("SORRY, YOU DON'T HAVE", Screen());
		Assert.True(host.Click("OK"));

		ClickRect(ScreenFitter.getInstance().inventoryNextPageButtonRect);
		Assert.Contains("Page 2 OF 2", Screen());
		Assert.Contains("Second Extra Heart", Screen());
		ClickRect(ScreenFitter.getInstance().inventoryPreviousPageButtonRect);
		Assert.Contains("Page 1 OF 2", Screen());

		Assert.True(host.Click("Done"));
		host.Wait(1.5);
		Assert.DoesNotContain("Buy Items", Screen());
		Assert.Contains("Quests/Inventory", Screen());
		// The values reach PlayerPrefs once Done is clicked.
		Assert.Equal(200, PlayerPrefs.GetInt("Player Money", -1));
		Assert.Equal(1, PlayerPrefs.GetInt("Extra Heart purchased", 0));
		Assert.Equal(0, PlayerPrefs.GetInt("Score Doubler locked", 1));
	}

	[Fact]
	public void SellingBoundsTheQuantityPaysAndRefusesQuestItems()
	{
		OpenTown(0);
		Inventory.AddItem(InventoryDictionary.CEDAR, 3);
		Inventory.AddItem(InventoryDictionary.OLD_KEY, 1);
		Open("Shop");
		Assert.True(host.Click("Sell Items"));
		Assert.Contains("Cedar x 3", Screen());

		Assert.True(host.Click("Cedar x 3"));
		Assert.Contains("Sell how many Cedar?", Screen());
		// Previous at 1 stays at 1, and three Nexts stop at the 3 held, at 10 credits each.
		ClickRect(ScreenFitter.getInstance().inventorySaleDilemmaPreviousRect);
		Assert.Contains("1 for 10", Screen());
		for (int i = 0; i < 3; i++)
			ClickRect(ScreenFitter.getInstance().inventorySaleDilemmaNextRect);
		Assert.Contains("3 for 30", Screen());
		ClickRect(ScreenFitter.getInstance().inventorySaleDilemmaNoRect);
		Assert.Contains("Cedar x 3", Screen());

		// One Next gives 2 for 20, and Yes sells them, leaving one Cedar.
		host.Click("Cedar x 3");
		ClickRect(ScreenFitter.getInstance().inventorySaleDilemmaNextRect);
		ClickRect(ScreenFitter.getInstance().inventorySaleDilemmaYesRect);
		Assert.Contains("Credits: 20", Screen());
		Assert.Equal(20, PlayerPrefs.GetInt("Player Money", -1));  // saved with the sold items
		Assert.Contains("Cedar x 1", Screen());

		Assert.True(host.Click("Old Key x 1"));
		Assert.Contains("This item cannot be sold.", Screen());
		Assert.True(host.Click("OK"));
		Assert.Contains("Old Key x 1", Screen());
	}

	[Fact]
	public void QuestsScreenListsStartedQuestsPagesShowsItemsWithoutSaleAndLeaves()
	{
		OpenTown(0);
		// Four started quests, one completed, and quest 0 one item short, so it reports "NEEDS … x
		// 1".
		for (int i = 0; i < 4; i++)
			QuestLog.startQuest(i);
		QuestLog.GetQuest(1).completed = true;
		InventoryItem need = QuestLog.GetQuest(0).requiredItems[0];
		Inventory.AddItem(need.description, need.quantity - 1);
		Inventory.showSaleOption = true;                  // as a shop visit leaves it

		Open("Quests/Inventory");
		string first = Screen();
		Assert.Contains(QuestLog.GetQuest(0).title + "\\nSTARTED - NEEDS " + need.description + " x 1", first);
		Assert.Contains(QuestLog.GetQuest(1).title + "\\nCOMPLETED", first);
		Assert.Contains("Page 1 OF 2", first);
		Assert.DoesNotContain(QuestLog.GetQuest(3).title, first);

		ClickRect(ScreenFitter.getInstance().inventoryNextPageButtonRect);
		Assert.Contains(QuestLog.GetQuest(3).title, Screen());
		Assert.Contains("Page 2 OF 2", Screen());

		Assert.True(host.Click("Inventory"));
		string item = need.description + " x " + (need.quantity - 1);
		Assert.Contains(item, Screen());
		// Click returns false because inventory entries here are not buttons, despite
		// showSaleOption.
		Assert.False(host.Click(item));                  // a list, not a sale
		Assert.DoesNotContain("Sell how many", Screen());

		Assert.True(host.Click("Done"));
		host.Wait(1.5);
		Assert.DoesNotContain(item, Screen());
		Assert.Contains("Quests/Inventory", Screen());
	}

	[Fact]
	public void UpgradesSetHealthMultipliersAndRuleOutGradeA()
	{
		ShopSettings shop = ShopSettings.getInstance();
		// With no saved prefs, load gives base health 6 and multipliers of 1.
		PlayerPrefs.DeleteAll();
		shop.load();
		Assert.Equal(6, shop.startingHealth);
		Assert.Equal(1, shop.scoreMultiplier);
		Assert.Equal(1, shop.moneyMultiplier);
		Assert.False(shop.anyUpgradesActive);

		foreach (ShopItemRecord r in shop.shopItemRecords)
			r.purchased = r.active = true;
		Assert.Equal(12, shop.startingHealth);
		// Starting health may not exceed twice the number of heart rects.
		Assert.True(shop.startingHealth <= 2 * ScreenFitter.getInstance().healthHeartRects.Length);
		Assert.Equal(2, shop.scoreMultiplier);
		Assert.Equal(2, shop.moneyMultiplier);
		Assert.True(shop.anyUpgradesActive);

		foreach (ShopItemRecord r in shop.shopItemRecords)
			r.active = false;                            // bought but switched off counts for nothing
		Assert.Equal(6, shop.startingHealth);
		Assert.False(shop.anyUpgradesActive);
	}

	[Fact]
	public void CatalogueUnlocksEveryRecordFromAnOpenOne()
	{
		ShopSettings shop = ShopSettings.getInstance();
		PlayerPrefs.DeleteAll();
		shop.load();
		bool[] reached = new bool[shop.shopItemRecords.Length];
		for (int i = 0; i < reached.Length; i++)
			reached[i] = !shop.shopItemRecords[i].locked;
		Assert.Contains(true, reached);
		// Each pass extends every unlock chain by at least one step, so the record count in passes
		// reaches anything reachable from an open record.
		for (int pass = 0; pass < reached.Length; pass++)
			for (int i = 0; i < reached.Length; i++)
				if (reached[i])
					reached[shop.shopItemRecords[i].unlockOnPurchase] = true;
		Assert.DoesNotContain(false, reached);
	}
}
