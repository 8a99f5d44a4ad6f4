/*
 * Drives the shooter mission through the Host harness, plus unit checks that build ships, bullets
 * and power ups directly and step them with tick counts. The scene tests start from the warning
 * scene and click through the town menu into the mission. They then read or overwrite Main's
 * private fields by reflection to force a case, such as the wave manager, the opening delay or the
 * power up chances. They advance frame by frame until a condition holds or a wall-clock limit
 * passes. ScoreKeeper, ShopSettings, Inventory and Main's key flags are static and carry over
 * between tests, so tests set what they rely on first.
 */
using System;
using System.Reflection;
using UnityEngine;
using Xunit;

// The shooter mission ("test scene", Main) and the classes it drives: ships, bullets, power ups, waves.
public class ShooterTests
{
	/// <summary>
	/// xUnit builds a new ShooterTests for each test, so each test gets its own Host.
	/// </summary>
	readonly Host host = new Host();

	// A level of one insect, straight into the WARNING and the boss.
	class OneShipThenBoss : WaveManager
	{
		public OneShipThenBoss() { addWave(0, 1, 1, LINE, STRAIGHT, NONE); }
	}

	// Two waves a second apart, insects off to the left.
	class TwoWaves : WaveManager
	{
		/// <summary>
		/// The waves test relies on the first wave launching on the first frame (Difficulty 1) and
		/// the second within two seconds (Difficulty 2).
		/// </summary>
		public TwoWaves() { addWave(0, 1, 2, COLUMN_LEFT, STRAIGHT, NONE); addWave(1, 1, 1, COLUMN_LEFT, STRAIGHT, NONE); }
	}

	/// <summary>
	/// Walks up the base types because GetField with NonPublic does not return private fields
	/// declared on a base class. That lets a private WaveManager field be found from a TwoWaves
	/// instance. It throws MissingFieldException when no type in the chain has the name, so a
	/// renamed field fails the test instead of yielding null.
	/// </summary>
	static FieldInfo Field(Type t, string name)
	{
		for (; t != null; t = t.BaseType)
		{
			FieldInfo f = t.GetField(name, BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			if (f != null) return f;
		}
		throw new MissingFieldException(name);
	}

	/// <summary>
	/// The field is looked up on the object's runtime type, so it works on whichever wave manager
	/// is installed, including the test subclasses.
	/// </summary>
	static T Get<T>(object o, string name) { return (T)Field(o.GetType(), name).GetValue(o); }
	static void Set(object o, string name, object v) { Field(o.GetType(), name).SetValue(o, v); }

	/// <summary>
	/// Read on each use, since loading a scene replaces Main.instance and with it the player ship.
	/// </summary>
	PlayerShip Player { get { return Get<PlayerShip>(Main.instance, "playerShip"); } }
	WaveManager Waves { get { return Get<WaveManager>(Main.instance, "waveManager"); } }

	// Warning scene, then the hub town's Fly Mission > Zone 1 > Yes, as a player would (Forest is the only open area).
	void FlyForestZone1(int money = 0)
	{
		// MenuInputManager is static, so its state is reset before the scenes start.
		MenuInputManager.physicalControlsActive = false;
		MenuInputManager.ClearStatus();
		host.Start();
		// Money is saved before the town loads so the results screen adds to it: the losing test
		// starts at 50, earns 20 and expects 70.
		ShopSettings.getInstance().playerMoney = money;
		ShopSettings.getInstance().save();
		ScoreKeeper.levelTheme = ScoreKeeper.THEME_FOREST;
		host.Load("rpg scene");
		ClickWhenShown("Fly Mission");
		ClickWhenShown("Zone 1");
		ClickWhenShown("Yes");
		Assert.True(WaitFor(() => EngineRuntime.CurrentScene == "test scene", 3));
		host.Wait(0.6);   // the loading doors open
	}

	// Once the menu's button has slid in and settled.
	void ClickWhenShown(string text)
	{
		string last = null;
		Assert.True(WaitFor(() =>
		{
			GUICall b = EngineRuntime.LastFrameGUI.Find(c => c.kind == "Button" && c.text != null && c.text.Contains(text));
			string now = b == null ? null : b.rect.ToString();
			// Settled means the button has the same rect on two frames in a row with x not
			// negative. The first frame it appears never counts, because last is still null or
			// differs.
			bool settled = now != null && now == last && b.rect.x >= 0;
			last = now;
			return settled;
		}, 3));
		Assert.True(host.Click(text));
	}

	/// <summary>
	/// Sets the timer past any hold, so the next frames start the waves at once instead of after
	/// the opening delay.
	/// </summary>
	void SkipOpeningDelay() { Set(Main.instance, "delayBeforeEnemyStartTimer", 50000000f); }

	// Frames until the condition holds (or the time runs out); returns whether it held.
	bool WaitFor(Func<bool> condition, double seconds)
	{
		// The limit is real time; each loop advances the game by one sixtieth of a second. A
		// condition that already holds returns true without advancing a frame.
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (!condition())
		{
			if (DateTime.Now > end) return false;
			host.Wait(1.0 / 60);
		}
		return true;
	}

	bool ObjectActive(string name)
	{
		// Only instantiated copies count, matched by the "(Clone)" suffix, and only when the same
		// line also reports " active".
		foreach (string line in host.Objects().Split('\n'))
			if (line.StartsWith(name + "(Clone)") && line.Contains(" active")) return true;
		return false;
	}

	[Fact]
	public void PlayShowsTheHudEnemiesFireAutoFireScoresAndTheShipSteers()
	{
		FlyForestZone1();
		// The text with true includes texture paths, which is how hearts and medals are found;
		// splitting on the path and subtracting one counts its occurrences.
		string all = host.ScreenText(true);
		Assert.Contains("SCORE: 000000000", all);
		Assert.Equal(3, all.Split("hearts/Heart_Front").Length - 1);
		Assert.False(ObjectActive("forest_level_ships_mobile/Enemy Insect"));

		// the ship fires by itself; after the 5 s hold the first wave's middle insect flies into its fire
		Assert.True(WaitFor(() => ScoreKeeper.score >= 100, 9));
		Assert.Contains("\"100\"", host.ScreenText());
		Assert.True(ObjectActive("Explosion2D"));
		Assert.True(ObjectActive("Player Bullet"));
		Assert.True(WaitFor(() => ObjectActive("Enemy Bullet"), 8));

		PlayerShip player = Player;
		float x = player.x, y = player.y;
		host.Axis("Horizontal", 1);
		host.Axis("Vertical", 1);
		host.Wait(0.2);
		host.Axis("Horizontal", 0);
		host.Axis("Vertical", 0);
		Assert.True(player.x > x + 20 && player.y > y + 20);
		host.Mouse(500, 400);
		// Ten is the field's left limit, the same clamp the touch test reaches from -1000.
		host.Mouse(500 - 2000, 400);   // the pointer's move, in game units, stops at the field's edge
		Assert.Equal(10f, player.x);
	}

	[Fact]
	public void LosingShowsMissionFailedKeepsTheMoneyAndDropsTheLoot()
	{
		FlyForestZone1(50);
		Inventory.AddPendingItem("Cedar", 1);
		int cedar = Inventory.GetQuantityOfItem("Cedar");
		ScoreKeeper.moneyEarnedThisGame = 20;
		PlayerShip player = Player;
		// With one health and an enemy placed on the ship, a single frame of collision ends the
		// run; the rammer's 1000 health keeps it alive through that frame.
		player.health = 1;
		EnemyShip rammer = Main.instance.allocateEnemyShip(0);
		rammer.x = player.x;
		rammer.y = player.y;
		rammer.health = rammer.maxHealth = 1000;
		host.Frame();
		// The test reads state 2 as a loss; the win test waits for 1.
		Assert.Equal(2, ScoreKeeper.levelFinishedState);
		Assert.False(player.alive);

		Assert.True(WaitFor(() => host.ScreenText().Contains("Mission Failed!"), 3));
		Assert.Contains("Coins earned: 20\\nYour Total Coins Now: 70", host.ScreenText());
		Assert.Contains("lost your loot", host.ScreenText());
		Assert.True(host.Click("OK"));
		Assert.True(WaitFor(() => EngineRuntime.CurrentScene == "rpg scene", 3));
		Assert.Equal(70, ShopSettings.getInstance().playerMoney);
		// The pending Cedar is discarded on losing, so the stored count is unchanged and the
		// pending list is empty.
		Assert.Equal(cedar, Inventory.GetQuantityOfItem("Cedar"));
		Assert.Empty(Inventory.pendingItems);
	}

	[Fact]
	public void WinningAfterTheWarningAndTheBossCompletesUnlocksAndSaves()
	{
		FlyForestZone1();
		// Index 1 is the second Forest mission; it starts locked and must stay unlocked after
		// ScoreKeeper.Load, proving it was saved.
		Assert.True(ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, 1]);
		// The wave manager is swapped before the delay is skipped so the first waves come from
		// OneShipThenBoss.
		Set(Main.instance, "waveManager", new OneShipThenBoss());
		SkipOpeningDelay();

		Assert.True(WaitFor(() => host.ScreenText().Contains("WARNING!"), 8));
		Assert.True(WaitFor(() => Get<EnemyShip>(Waves, "boss") != null, 8));
		EnemyShip boss = Get<EnemyShip>(Waves, "boss");
		Assert.True(boss.getBossStatus());
		Assert.True(WaitFor(() => !boss.invincible, 5));
		boss.health = 2;    // worn down: its health bar shows, three boxes
		host.Frame();
		// Integer division: with a screen height of 768 the bar is 76 - 6 = 70 wide, the frame 72,
		// and the yellow fill must be under 7.
		float bar = UnityEngine.Screen.height / 10 - 6;
		Assert.Contains(EngineRuntime.LastFrameGUI, c => c.kind == "Box" && c.rect.width == bar + 2);   // grey frame
		Assert.Contains(EngineRuntime.LastFrameGUI, c => c.kind == "Box" && c.rect.width == bar);       // red bar
		Assert.Contains(EngineRuntime.LastFrameGUI, c => c.kind == "Box" && c.rect.width < bar / 10);   // yellow: 2 of 200 health left
		// The boss enters its dying state while still alive; completion follows that.
		Assert.True(WaitFor(() => boss.bossDying, 5));
		Assert.True(boss.alive);
		Assert.True(WaitFor(() => ScoreKeeper.levelFinishedState == 1, 5));
		Assert.False(ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, 1]);

		Assert.True(WaitFor(() => host.ScreenText().Contains("Mission Complete!"), 3));
		string all = host.ScreenText(true);
		Assert.Contains("(New High Score!)", all);
		Assert.Contains("Medals/", all);
		Assert.Contains("You unlocked Forest mission 2!", all);
		int score = ScoreKeeper.score;
		Assert.True(score >= 10000);
		Assert.True(host.Click("OK"));
		Assert.True(WaitFor(() => EngineRuntime.CurrentScene == "rpg scene", 3));
		ScoreKeeper.Load();
		Assert.False(ScoreKeeper.missionLocked[ScoreKeeper.THEME_FOREST, 1]);
		// The high score is stored under mission index 0, the one just flown.
		Assert.Equal(score, ScoreKeeper.missionHighScores[ScoreKeeper.THEME_FOREST, 0]);
		ClickWhenShown("Fly Mission");
		Assert.True(WaitFor(() => host.ScreenText().Contains("Zone 2"), 3));
	}

	[Fact]
	public void TundraAndDesertShipsUseTheDefaultShip()
	{
		host.Start();
		// Both themes allocate from the default enemy prefab, checked by its name prefix.
		foreach (int theme in new[] { ScoreKeeper.THEME_TUNDRA, ScoreKeeper.THEME_DESERT })
		{
			ScoreKeeper.levelTheme = theme;
			host.Load("test scene");
			Assert.StartsWith("Enemy Ship Prefab", Main.instance.allocateEnemyShip(0).gameObject.name);
		}
		// levelTheme is static, so it is put back for later tests.
		ScoreKeeper.levelTheme = ScoreKeeper.THEME_FOREST;
	}

	[Fact]
	public void ReturnPausesResumeContinuesAndQuitGoesBackToTown()
	{
		FlyForestZone1();
		host.Key("return");
		Assert.Contains("RESUME GAME", host.ScreenText());
		Assert.Contains("QUIT GAME", host.ScreenText());
		float y = Player.y;
		host.Axis("Vertical", 1);
		host.Wait(0.2);
		// While paused the axis input leaves the ship where it was.
		Assert.Equal(y, Player.y);
		host.Axis("Vertical", 0);
		Assert.True(host.Click("RESUME GAME"));
		// One frame after Resume is needed before the pause menu stops being drawn.
		host.Frame();
		Assert.DoesNotContain("RESUME GAME", host.ScreenText());
		host.Key("return");
		Assert.True(host.Click("QUIT GAME"));
		Assert.True(WaitFor(() => EngineRuntime.CurrentScene == "rpg scene", 3));
	}

	[Fact]
	public void PickupsUpgradeWeaponsAddLootCoinsAndHealth()
	{
		FlyForestZone1();
		SkipOpeningDelay();
		Set(Main.instance, "waveManager", new WaveManager());   // no waves: only the ships placed here
		PlayerShip player = Player;
		// At one health a health pickup shows as a change to exactly 2.
		player.health = 1;

		// Cleared so the count of 1 later counts only this test's loot drop.
		Inventory.ClearPendingItems();
		// each kill straight above the ship drops its power up onto it
		void KillAbove()
		{
			EnemyShip e = Main.instance.allocateEnemyShip(1);
			e.x = player.x;
			e.y = player.y + 40;
			e.health = e.maxHealth = 1;
		}
		int score = ScoreKeeper.score;

		Waves.Difficulty = 5;    // past the first weapon spawn point: the next kill drops an upgrade
		KillAbove();
		Assert.True(WaitFor(() => player.weaponLevel == 1, 3));
		Assert.Contains("WEAPONS\\nUPGRADE", host.ScreenText());
		Assert.Equal(score + 101, ScoreKeeper.score);   // a hit, the kill

		// All three chances are zeroed, then one is set to 1, so each kill drops only the kind
		// under test.
		foreach (string chance in new[] { "healthPowerUpChance", "coinPowerUpChance", "lootPowerUpChance" })
			Set(Main.instance, chance, 0f);
		Set(Main.instance, "lootPowerUpChance", 1f);
		KillAbove();
		Assert.True(WaitFor(() => Inventory.pendingItems.Count == 1, 3));
		Assert.Contains(Inventory.pendingItems[0].description, host.ScreenText());
		Set(Main.instance, "lootPowerUpChance", 0f);
		Set(Main.instance, "coinPowerUpChance", 1f);
		score = ScoreKeeper.score;
		KillAbove();
		// A coin pickup adds 10 money; together with the kill its points raise the score by at
		// least 601.
		Assert.True(WaitFor(() => ScoreKeeper.moneyEarnedThisGame == 10, 3));
		Assert.True(ScoreKeeper.score >= score + 601);
		Set(Main.instance, "coinPowerUpChance", 0f);
		Set(Main.instance, "healthPowerUpChance", 1f);
		KillAbove();
		Assert.True(WaitFor(() => player.health == 2, 3));
		Assert.Contains("HEALTH + 1", host.ScreenText());
	}

	[Fact]
	public void WavesLaunchOnTimeRaiseDifficultyAndShipsLeavingTheFieldAreRetired()
	{
		FlyForestZone1();
		Set(Main.instance, "waveManager", new TwoWaves());
		SkipOpeningDelay();
		host.Frame();
		Assert.Equal(1, Waves.Difficulty);
		var ships = Get<System.Collections.Generic.List<EnemyShip>>(Waves, "ships");
		Assert.Equal(2, ships.Count);
		EnemyShip gone = ships[0];
		// Moved below the field, the ship is retired on the next frame: not alive, inactive and
		// removed from the manager's list.
		gone.y = -45;
		host.Frame();
		Assert.False(gone.alive);
		Assert.False(gone.gameObject.active);
		Assert.DoesNotContain(gone, ships);
		EnemyShip flying = ships[0];
		// The remaining ship's GameObject follows its game coordinates through getUnityY.
		Assert.Equal(flying.getUnityY(), flying.gameObject.transform.position.y);
		Assert.True(WaitFor(() => Waves.Difficulty == 2, 2));
	}

	[Fact]
	public void HitTestsAndHashBucketsHoldAtTheFieldsEdges()
	{
		Bullet b = new Bullet();
		b.init();
		// Positions outside the field clamp to the nearest edge bucket, so all four corners share
		// one bucket.
		b.x = -30; b.y = 330;           // off the top left corner: the corner bucket
		b.updateHashes();
		Assert.Equal(new[] { 90, 90, 90, 90 }, new[] { b.topLeftHash, b.topRightHash, b.bottomLeftHash, b.bottomRightHash });
		b.x = 399; b.y = 1;             // straddling the bottom right edges
		b.updateHashes();
		Assert.Equal(new[] { 9, 9, 9, 9 }, new[] { b.topLeftHash, b.topRightHash, b.bottomLeftHash, b.bottomRightHash });
		b.x = 40; b.y = 30;             // on a cell corner: four cells
		b.updateHashes();
		// A point exactly on a cell corner spreads its four corners over four buckets.
		Assert.Equal(new[] { 10, 11, 0, 1 }, new[] { b.topLeftHash, b.topRightHash, b.bottomLeftHash, b.bottomRightHash });

		ScoreKeeper.startingHealth = 6;
		PlayerShip p = new PlayerShip();
		p.init();
		b.x = p.x + 13; b.y = p.y;
		// The hit reaches 13 units to the side of the ship's centre but not 14.
		Assert.True(b.hitTest(p));
		b.x = p.x + 14;
		Assert.False(b.hitTest(p));
		b.x = p.x;
		b.health = 0;                    // spent bullets hit nothing
		Assert.False(b.hitTest(p));
	}

	[Fact]
	public void BulletsAndPowerUpsAreSpentOffTheField()
	{
		Bullet b = new Bullet();
		b.init();
		b.direction += Mathf.PI / 10;
		// init resets the heading to straight up, so a recycled bullet does not keep its last
		// direction.
		b.init();                        // reuse points straight up again
		Assert.Equal(Mathf.PI / 2, b.direction);
		b.x = 200; b.y = 295;
		b.updatePosition(100000);       // a hundredth of a second: 4 up
		// From y 295 the first step reaches 299 and health stays 1; the second passes the top and
		// health drops to 0.
		Assert.Equal(1, b.health);
		b.updatePosition(100000);
		Assert.Equal(0, b.health);
		Assert.True(b.alive);            // Main recycles it

		PowerUp u = new PowerUp();
		u.init();
		u.x = 100; u.y = 10;
		// Half a second per step: the power up moves down and is spent after leaving the bottom.
		u.updatePosition(5000000);
		Assert.Equal(1, u.health);
		Assert.True(u.y < 10);
		u.updatePosition(5000000);
		Assert.Equal(0, u.health);
	}

	[Fact]
	public void AimedBulletsHeadForTheTargetPlusTheirOffset()
	{
		Bullet b = new Bullet();
		b.init();
		b.x = 100; b.y = 200;
		// From (100, 200) to (200, 100), dx is 100 and dy is -100, giving -π/4; after one second
		// the x and y displacements match.
		b.setTarget(200, 100, 0);
		Assert.Equal(-Mathf.PI / 4, b.direction, 4);
		b.updatePosition(10000000);
		Assert.Equal(200 - b.y, b.x - 100, 3);
		Assert.True(b.x > 110);
		// The π/4 offset added to the aim of -π/4 gives 0, so y stays put.
		b.setTarget(b.x + 50, b.y - 50, Mathf.PI / 4);
		float y = b.y;
		b.updatePosition(10000000);
		Assert.Equal(y, b.y, 3);         // turned a quarter: straight right
	}

	[Fact]
	public void EnemyFireFillsInstructionsAndForgetsReissuedCoinBullets()
	{
		EnemyShip e = new EnemyShip();
		e.init();
		e.x = 200; e.y = 250;
		e.bulletTimerType = EnemyShip.CUSTOM;
		e.firePattern = EnemyShip.FIRE_FAN;
		e.fireInterval = 10000000;
		// With a one-second interval, half a second fires nothing; a further 0.6 s passes the
		// interval and three fan bullets are queued.
		e.updateBullets(5000000);
		Assert.False(e.bulletReleasePending);
		e.updateBullets(6000000);
		Assert.True(e.bulletReleasePending);
		Assert.Equal(3, e.numBulletsPending);
		Assert.True(e.pendingBulletInstructions[0].aimAtPlayer && e.pendingBulletInstructions[0].convertToCoin);
		Assert.Equal(-Mathf.PI / 10, e.pendingBulletInstructions[0].direction, 4);

		Bullet kept = new Bullet(), reissued = new Bullet();
		kept.init(); reissued.init();
		e.addBulletToList(kept);
		e.addBulletToList(reissued);
		reissued.alive = false;
		reissued.init();                 // Main handed it to another ship
		// die keeps only bullets still issued to this ship, so the reissued one is dropped and one
		// remains.
		e.takeHit(null);
		e.die();
		Assert.Equal(1, e.totalBullets);
		Assert.Same(kept, e.bulletList[0]);
		Assert.True(e.alive);            // death is Main's to call
	}

	[Fact]
	public void PlayerShipKeepsToTheFieldAndHasAGraceAfterAHit()
	{
		ScoreKeeper.startingHealth = 6;
		PlayerShip p = new PlayerShip();
		p.init();
		// A touch far outside the field clamps to its corner at (10, 290).
		p.updateTouchPosition(-1000, 1000);
		Assert.Equal(new[] { 10f, 290f }, new[] { p.x, p.y });
		Main.rightPressed = true; Main.downPressed = true; Main.upPressed = Main.leftPressed = false;
		p.updateDirection();
		p.updatePosition(4000000);
		Main.rightPressed = Main.downPressed = false;
		// 0.4 s moving right and down carries the ship 100 units on each axis, from (10, 290) to
		// (110, 190).
		Assert.Equal(110, p.x, 3);
		Assert.Equal(190, p.y, 3);
		// The second hit lands in the grace after the first, so only one health is lost; just over
		// a second later the next hit counts.
		p.takeHit();
		p.takeHit();
		Assert.Equal(5, p.health);
		p.updatePosition(10000001);
		p.takeHit();
		Assert.Equal(4, p.health);
	}
}
