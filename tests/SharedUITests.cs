/*
 * Checks the warning and title screens, the world map by mouse and by keyboard, ScoreKeeper's
 * grade rule, the loading doors of LoadingTransitionManager and the speech bubble layout. All
 * checks read the GUI calls EngineRuntime recorded for the last frame. Scene changes are awaited
 * by polling CurrentScene in 1/60-second waits. Drawn textures are matched by the name each
 * DrawTexture call recorded.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

// The warning, title and world map screens and the keyboard, and the shared rules under them:
// ScoreKeeper's grades, the loading doors, the speech bubble layout.
public class SharedUITests
{
	Host host = new Host();

	public SharedUITests()
	{
		MenuInputManager.physicalControlsActive = false;
		MenuInputManager.ClearStatus();
	}

	string Screen()
	{
		return host.ScreenText();
	}

	bool Drawn(string texture)
	{
		// The recorded texture is the Texture's name, so a texture is matched by its asset path.
		return EngineRuntime.LastFrameGUI.Any(c => c.kind == "DrawTexture" && c.texture == texture);
	}

	// Frames until the scene is the named one (at most the given seconds).
	void WaitForScene(string scene, double seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		while (EngineRuntime.CurrentScene != scene && DateTime.Now < end) host.Wait(1.0 / 60);
		Assert.Equal(scene, EngineRuntime.CurrentScene);
	}

	static bool Inside(Rect inner, Rect outer)
	{
		// Edges may touch: equal bounds count as inside.
		return inner.x >= outer.x && inner.y >= outer.y && inner.x + inner.width <= outer.x + outer.width && inner.y + inner.height <= outer.y + outer.height;
	}

	[Fact]
	public void StartShowsTheWarningThenFadesToTheTitle()
	{
		host.Start();
		Assert.Contains("WARNING:\\nTHIS GAME CONTAINS FLASHING", Screen());

		// After 4.5 seconds the warning is still showing. The title follows within 3 seconds more.
		host.Wait(4.5);
		Assert.Equal("warning scene", EngineRuntime.CurrentScene);
		WaitForScene("company logo", 3);
	}

	[Fact]
	public void TitleClickClosesTheDoorsAndTheWorldMapOpensThem()
	{
		host.Start();
		host.Load("company logo");
		host.Wait(0.6);

		host.ClickAt(512, 384);
		host.Wait(0.2);
		Assert.Equal("company logo", EngineRuntime.CurrentScene);
		// The click closes the doors on the title before the next scene loads.
		Assert.True(Drawn("Loading/UpperDoorSignage"));

		WaitForScene("World Map Scene", 1);
		host.Frame();
		// The world map first draws the doors closed, then opens them within 0.8 seconds.
		Assert.True(Drawn("Loading/UpperDoorSignage"));

		host.Wait(0.8);
		Assert.False(Drawn("Loading/UpperDoorSignage"));
		Assert.Contains("Choose An Area", Screen());
	}

	[Fact]
	public void WorldMapShowsTheAreasAndNewsAndForestOpensTheForestTown()
	{
		host.Start();
		// A grade A in forest zone 0 draws the gold medal first, with blank medals for the four
		// other zones.
		ScoreKeeper.setGradeForLevel(ScoreKeeper.THEME_FOREST, 0, (int)ScoreKeeper.Grade.A);
		// The theme starts as city, so choosing Forest must change it.
		ScoreKeeper.levelTheme = ScoreKeeper.THEME_CITY;
		host.Load("World Map Scene");
		host.Wait(0.7);

		string text = Screen();
		Assert.Contains("\"Choose An Area\"", text);
		Assert.Contains("\"Forest\"", text);
		Assert.Contains("\"City (Full Version Only)\"", text);
		Assert.Contains("\"Ocean (Full Version Only)\"", text);
		string[] medals = EngineRuntime.LastFrameGUI.Where(c => c.kind == "DrawTexture" && c.texture != null && c.texture.StartsWith("Medals/")).Select(c => c.texture).ToArray();
		Assert.Equal(new[] { "Medals/Gold Medal", "Medals/Blank Medal", "Medals/Blank Medal", "Medals/Blank Medal", "Medals/Blank Medal" }, medals);

		// Clicking City fails. The news link is checked through the printed transcript.
		Assert.False(host.Click("City"));
		Assert.True(host.Click("www.game-news.example"));
		Assert.Contains("http://www.game-news.example", EngineRuntime.Transcript.ToString());

		Assert.True(host.Click("Forest"));
		WaitForScene("rpg scene", 1.5);
		Assert.Equal(ScoreKeeper.THEME_FOREST, ScoreKeeper.levelTheme);
	}

	[Fact]
	public void KeyboardStartsTheTitleAndChoosesTheForest()
	{
		host.Start();
		host.Load("company logo");
		// Fire1 is pressed and released once to leave the title.
		host.Axis("Fire1", 1);
		host.Axis("Fire1", 0);
		WaitForScene("World Map Scene", 1.5);
		host.Wait(0.7);

		// One step down on the vertical axis and one step right on the horizontal axis, then
		// Fire1, choose the Forest.
		host.Axis("Vertical", -1);
		host.Axis("Vertical", 0);
		host.Axis("Horizontal", 1);
		host.Axis("Horizontal", 0);
		host.Axis("Fire1", 1);
		host.Axis("Fire1", 0);
		WaitForScene("rpg scene", 1.5);
		Assert.Equal(ScoreKeeper.THEME_FOREST, ScoreKeeper.levelTheme);
	}

	[Fact]
	public void GradesKeepTheBestButRememberTheLastOne()
	{
		host.Start();
		ScoreKeeper.setGradeForLevel(ScoreKeeper.THEME_OCEAN, 1, (int)ScoreKeeper.Grade.C);
		// A worse grade keeps the best one, C, but lastLevelGrade records the E.
		ScoreKeeper.setGradeForLevel(ScoreKeeper.THEME_OCEAN, 1, (int)ScoreKeeper.Grade.E);
		Assert.Equal((int)ScoreKeeper.Grade.C, ScoreKeeper.getGradeForLevel(ScoreKeeper.THEME_OCEAN, 1));
		Assert.Equal((int)ScoreKeeper.Grade.E, ScoreKeeper.lastLevelGrade);

		ScoreKeeper.setGradeForLevel(ScoreKeeper.THEME_OCEAN, 1, (int)ScoreKeeper.Grade.A);
		Assert.Equal((int)ScoreKeeper.Grade.A, ScoreKeeper.getGradeForLevel(ScoreKeeper.THEME_OCEAN, 1));
		// A zone with no grade reads 0.
		Assert.Equal(0, ScoreKeeper.getGradeForLevel(ScoreKeeper.THEME_OCEAN, 2));
	}

	[Fact]
	public void DoorsCloseBeforeTheNamedLevelLoadsAndLeaveNothingBehind()
	{
		host.Start();
		int objectsBefore = EngineRuntime.GameObjects.Count;
		LoadingTransitionManager.LoadLevel("credits scene");
		host.Wait(0.25);
		Assert.Equal("warning scene", EngineRuntime.CurrentScene);
		// After 0.25 seconds the warning scene is still current, with six more objects from the
		// closing doors.
		Assert.Equal(objectsBefore + 6, EngineRuntime.GameObjects.Count);

		WaitForScene("credits scene", 1);
		// Once the named scene has loaded, no PositionTracker is left behind.
		Assert.DoesNotContain(EngineRuntime.GameObjects, go => go.GetComponent<PositionTracker>() != null);
	}

	[Fact]
	public void SpeechBubbleTextFollowsTheBubbleToANewScreenSize()
	{
		host.Start();
		ScoreKeeper.levelTheme = ScoreKeeper.THEME_FOREST;
		host.Load("rpg scene");
		host.Wait(1.5);
		Assert.True(host.Click("Talk"));
		host.Wait(1);
		Assert.True(host.Click("Hajime"));
		host.Wait(2);

		foreach (int[] size in new[] { new[] { 1024, 768 }, new[] { 640, 480 } })
		{
			// Fully qualified because this class has its own Screen() method.
			UnityEngine.Screen.HostSetSize(size[0], size[1]);
			host.Wait(0.2);
			Rect bubble = EngineRuntime.LastFrameGUI.Single(c => c.texture == "RPGAssets/SpeechBubble").rect;
			// The conversation draws no labels but the bubble's lines.
			GUICall[] lines = EngineRuntime.LastFrameGUI.Where(c => c.kind == "Label").ToArray();
			Assert.NotEmpty(lines);
			// At each size, every label rect must lie inside the bubble texture's rect.
			Assert.All(lines, l => Assert.True(Inside(l.rect, bubble), l + " outside " + bubble));
		}
	}
}
