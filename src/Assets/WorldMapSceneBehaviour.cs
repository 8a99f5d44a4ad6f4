using System;
using UnityEngine;

public class WorldMapSceneBehaviour : MonoBehaviour {

	private Texture2D bgTexture;								// background texture
	private Texture2D padlockTexture;							// padlock icon texture
	
	private Texture2D tabTextureBlack;							// basic tab background (black version)
	private Texture2D tabTextureWhite;							// basic tab background (white version)
	private Texture2D tabTextureBlue;
	private Texture2D tabTextureGrey;							// greyed out version for locked stages
	
	private Texture2D noMedalTexture;                           // Texture for when we don't have any medal
	private Texture2D eMedalTexture;							// Texture for the E-grade medal
	private Texture2D dMedalTexture;                            // Texture for the D-grade medal
	private Texture2D cMedalTexture;                            // Texture for the C-grade medal
	private Texture2D bMedalTexture;                            // Texture for the B-grade medal
	private Texture2D aMedalTexture;                            // Texture for the A-grade medal

	private int selectedButton = 0;								// with physical controls, the button with the current focus
	
	GameObject clickSoundPlayer;

	private MenuButtonRecord[] menuButtons;

	private long lastTime;
	private long totalTimeElapsed;
	
	private bool startedFadeOut = false;
	
	void Start () 
	{
		// Each asset must exist under a Resources folder at this path. A missing asset makes
		// Instantiate fail before any texture is used.
		noMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Blank Medal"));
		eMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Green Medal"));
		eMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Green Medal"));
		dMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Blue Medal"));
		cMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Bronze Medal"));
		bMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Silver Medal"));
		aMedalTexture = (Texture2D)Instantiate(Resources.Load("Medals/Gold Medal"));
		
		tabTextureBlack = (Texture2D)Instantiate(Resources.Load("RPGAssets/BlackTab"));
		tabTextureWhite = (Texture2D)Instantiate(Resources.Load("RPGAssets/WhiteTab"));
		tabTextureBlue = (Texture2D)Instantiate(Resources.Load("RPGAssets/BlueTab"));
		tabTextureGrey = (Texture2D)Instantiate(Resources.Load("RPGAssets/GreyTab"));
		
		// The prefab needs an audio component, because each area button plays it through .audio.
		clickSoundPlayer = (GameObject)Instantiate(Resources.Load("ClickSoundPlayer"));
	
		// Each index matches the same index in worldMapBasicTabRects: 0 header, 1 Forest, 2 City,
		// 3 Ocean, 4 news link.
		menuButtons = new MenuButtonRecord[5];

		// Index 0 is the "Choose An Area" header. It has no button in OnGUI, so select does
		// nothing while it has focus, and any up or down press moves focus to 1.
		menuButtons[0] = new MenuButtonRecord(
			0,	// myself
			1,	// next on up
			1,	// next on down
			1,	// next on left
			1,	// next on right
			tabTextureBlue,	// default texture
			tabTextureWhite,	// selected texture
			tabTextureWhite,	// pressed texture
			null
			);
		
		// Buttons 1 to 4 form a vertical cycle: up from 1 wraps to 4 and down from 4 wraps to 1.
		// No entry points back to 0, so once focus leaves the header it never returns.
		menuButtons[1] = new MenuButtonRecord(
			1,	// myself
			4,	// next on up
			2,	// next on down
			1,	// next on left
			1,	// next on right
			tabTextureBlue,	// default texture
			tabTextureWhite,	// selected texture
			tabTextureWhite,	// pressed texture
			null
			);
		
		menuButtons[2] = new MenuButtonRecord(
			2,	// myself
			1,	// next on up
			3,	// next on down
			1,	// next on left
			1,	// next on right
			tabTextureBlue,	// default texture
			tabTextureWhite,	// selected texture
			tabTextureWhite,	// pressed texture
			null
			);
		
		menuButtons[3] = new MenuButtonRecord(
			3,	// myself
			2,	// next on up
			4,	// next on down
			1,	// next on left
			1,	// next on right
			tabTextureBlue,	// default texture
			tabTextureWhite,	// selected texture
			tabTextureWhite,	// pressed texture
			null
			);

		menuButtons[4] = new MenuButtonRecord(
			4,	// myself
			3,	// next on up
			1,	// next on down
			1,	// next on left
			1,	// next on right
			tabTextureBlue,	// default texture
			tabTextureWhite,	// selected texture
			tabTextureWhite,	// pressed texture
			null
			);
			
		
		// With physical controls, focus starts on Forest rather than on the header.
		if(MenuInputManager.physicalControlsActive)
		{
			selectedButton = 1;
		}
		
		// Only areas 1 and 2 are set. Area 0 (Forest) is always drawn as playable below.
		if(PlayerPrefs.GetInt("FullVersionUnlocked", 0) == 1)
		{
			ScoreKeeper.areaLocked[1] = false;
			ScoreKeeper.areaLocked[2] = false;
		}
		else
		{
			ScoreKeeper.areaLocked[1] = true;
			ScoreKeeper.areaLocked[2] = true;
		}

		bgTexture = (Texture2D)Instantiate(Resources.Load("title-screen-backer"));
		LoadingTransitionManager.Reveal();

	}

	
	void Update () 
	{
		// DateTime ticks are 100 ns units. On the first frame lastTime is still 0, so that frame's
		// elapsed value covers the whole clock.
		long now = DateTime.Now.Ticks;
		long timeElapsed = now - lastTime;
		lastTime = now;
		
		MenuInputManager.Update();
		
		if(MenuInputManager.upPressed)
		{
			selectedButton = menuButtons[selectedButton].nextButtonOnUp;
		}
		
		if(MenuInputManager.downPressed)
		{
			selectedButton = menuButtons[selectedButton].nextButtonOnDown;
		}

		if(PlayerPrefs.GetInt("FullVersionUnlocked", 0) == 0)
		{
			// This runs after the up/down handling on every frame, so without the full version any
			// navigation is undone and focus always stays on the Forest tab (1).
			selectedButton = 1;	// lock everything but the first level until the full version is unlocked
		}
		
		
	}

	private Texture2D getMedalTextureForLevel(int areaNumber, int levelNumber)
	{
		int gradeForThisLevel = ScoreKeeper.getGradeForLevel(areaNumber, levelNumber);
		
		
		// Because duplicate case labels do not compile, no Grade value can equal 0. Any value
		// outside 0 and the listed grades also shows the blank medal.
		switch(gradeForThisLevel)
		{
			case 0: 
				return noMedalTexture;
			case (int)ScoreKeeper.Grade.E:
				return eMedalTexture;
			case (int)ScoreKeeper.Grade.D:
				return dMedalTexture;
			case (int)ScoreKeeper.Grade.C:
				return cMedalTexture;
			case (int)ScoreKeeper.Grade.B:
				return bMedalTexture;
			case (int)ScoreKeeper.Grade.A:
				return aMedalTexture;
			default:
				return noMedalTexture;
		}
	}


	void OnGUI()
	{
		// Called first so every worldMapBasicTabRects value read below comes from this call's
		// calculations.
		ScreenFitter.getInstance().updateCalculations();
		
		// draw background texture
		GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgTexture, ScaleMode.StretchToFill, true);

		bool selectPressed = MenuInputManager.selectPressed;	// you can only read a transient input once per frame
		
		
		// (1) Forest Tab
		//no need to work out their dimensions, they are already pre-celculated
		
		// create 5 medal rects
		
		int cc;
		// Rects are computed against the Forest tab here. The City and Ocean blocks overwrite the
		// same array with their own tab's positions.
		Rect[] medalRects = new Rect[5];
		
		// Each tab holds five square slots, each half the tab's height, packed against the tab's
		// right edge and bottom edge. A medal fills 80% of its slot. With a tab at x 0, width 400
		// and height 100, the slot is 50 and the medal is 40. Medal 0's slot starts at 400 - 250 =
		// 150.
		float medalSideLength = ScreenFitter.getInstance().worldMapBasicTabRects[1].height/2;
		float actualMedalSideLength =  medalSideLength * 0.8f;
		
		for(cc=0;cc<5;cc++)
		{
			medalRects[cc] = new Rect(
				ScreenFitter.getInstance().worldMapBasicTabRects[1].x + ScreenFitter.getInstance().worldMapBasicTabRects[1].width - medalSideLength * 5 + medalSideLength * cc,
				ScreenFitter.getInstance().worldMapBasicTabRects[1].y + ScreenFitter.getInstance().worldMapBasicTabRects[1].height - medalSideLength,
				actualMedalSideLength,
				actualMedalSideLength
				);
				
			// The medal moves left by half the slot's spare width, 5 in the example, so medal 0 is
			// drawn at x 145.
			medalRects[cc].x -= (medalSideLength - actualMedalSideLength) /2;
		}
		
		GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[0], tabTextureBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[0]), tabTextureWhite, ScaleMode.StretchToFill);
		GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[0]), "Choose An Area", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);

		GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[1], tabTextureBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[1]), menuButtons[1].GetCurrentTexture(selectedButton), ScaleMode.StretchToFill);
						
		for(cc=0;cc<5;cc++)
		{

			GUI.DrawTexture(medalRects[cc], getMedalTextureForLevel(ScoreKeeper.THEME_FOREST, cc), ScaleMode.StretchToFill, true);
		}
		
		
		GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[1]), "Forest", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);

		if(GUI.Button(	ScreenFitter.getInstance().worldMapBasicTabRects[1], "", GlobalStyles.getInstance().invisibleButtonStyle) || (selectPressed && selectedButton == 1) )
		{
			// button was pressed - load the chosen area
			if(! startedFadeOut)
			{
				// Set before the sound and the load so that later OnGUI calls, or a select still
				// reported as pressed, cannot start a second load. Nothing here resets it, so this
				// scene instance loads at most one area.
				startedFadeOut = true;
				clickSoundPlayer.audio.Play();
				ScoreKeeper.levelTheme = ScoreKeeper.THEME_FOREST;
				LoadingTransitionManager.LoadLevel("rpg scene");
			}
		}
		
		// (2) City Tab
		if(! ScoreKeeper.areaLocked[1])
		{
			GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[2], tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[2]), menuButtons[2].GetCurrentTexture(selectedButton), ScaleMode.StretchToFill);
			GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[2]), "City", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
			
			for(cc=0;cc<5;cc++)
			{
				
				medalRects[cc] = new Rect(
					ScreenFitter.getInstance().worldMapBasicTabRects[2].x + ScreenFitter.getInstance().worldMapBasicTabRects[2].width - medalSideLength * 5 + medalSideLength * cc,
					ScreenFitter.getInstance().worldMapBasicTabRects[2].y + ScreenFitter.getInstance().worldMapBasicTabRects[2].height - medalSideLength,
					actualMedalSideLength,
					actualMedalSideLength
					);
					
				medalRects[cc].x -= (medalSideLength - actualMedalSideLength) /2;
				GUI.DrawTexture(medalRects[cc], getMedalTextureForLevel(ScoreKeeper.THEME_CITY, cc), ScaleMode.StretchToFill, true);
			}
			
			
			
			if(MenuInputManager.selectPressed)
			{
				Debug.Log("Select button pressed and current button index = " + selectedButton);
			}
			if(GUI.Button(	ScreenFitter.getInstance().worldMapBasicTabRects[2], "", GlobalStyles.getInstance().invisibleButtonStyle) ||
				(selectPressed && selectedButton == 2) )
			{
				// button was pressed - load the chosen area
				if(! startedFadeOut)
				{
					startedFadeOut = true;
					clickSoundPlayer.audio.Play();
					ScoreKeeper.levelTheme = ScoreKeeper.THEME_CITY;
					LoadingTransitionManager.LoadLevel("rpg scene");
				}			}
			
		}
		else
		{
			// city tab is locked as there is no full version
			GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[2], tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[2]), tabTextureGrey, ScaleMode.StretchToFill);
			GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[2]), "City (Full Version Only)", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
		}

		if(! ScoreKeeper.areaLocked[2])
		{
			GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[3], tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[3]), menuButtons[3].GetCurrentTexture(selectedButton), ScaleMode.StretchToFill);
			GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[3]), "Ocean", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);

			for(cc=0;cc<5;cc++)
			{
				
				medalRects[cc] = new Rect(
					ScreenFitter.getInstance().worldMapBasicTabRects[3].x + ScreenFitter.getInstance().worldMapBasicTabRects[3].width - medalSideLength * 5 + medalSideLength * cc,
					ScreenFitter.getInstance().worldMapBasicTabRects[3].y + ScreenFitter.getInstance().worldMapBasicTabRects[3].height - medalSideLength,
					actualMedalSideLength,
					actualMedalSideLength
					);
					
				medalRects[cc].x -= (medalSideLength - actualMedalSideLength) /2;
				GUI.DrawTexture(medalRects[cc], getMedalTextureForLevel(ScoreKeeper.THEME_OCEAN, cc), ScaleMode.StretchToFill, true);
			}
			
			if(GUI.Button(	ScreenFitter.getInstance().worldMapBasicTabRects[3], "", GlobalStyles.getInstance().invisibleButtonStyle) ||
				(selectPressed && selectedButton == 3) )
			{
				// button was pressed - load the chosen area
				if(! startedFadeOut)
				{
					startedFadeOut = true;
					clickSoundPlayer.audio.Play();
					ScoreKeeper.levelTheme = ScoreKeeper.THEME_OCEAN;
					LoadingTransitionManager.LoadLevel("rpg scene");
				}
			}
		}
		else
		{
			// ocean tab is locked as there is no full version
			GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[3], tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[3]), tabTextureGrey, ScaleMode.StretchToFill);
			GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[3]), "Ocean (Full Version Only)", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
		}


		GUI.DrawTexture(	ScreenFitter.getInstance().worldMapBasicTabRects[4], tabTextureBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(	GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().worldMapBasicTabRects[4]), tabTextureWhite, ScaleMode.StretchToFill);
		GUI.Label(		GUIHelper.TextRectFromCaptionRect(ScreenFitter.getInstance().worldMapBasicTabRects[4]), "For gameplay tips, news and updates check out\nwww.game-news.example", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		

		if(GUI.Button(	ScreenFitter.getInstance().worldMapBasicTabRects[4], "", GlobalStyles.getInstance().invisibleButtonStyle) ||
				(selectPressed && selectedButton == 4) )
		{
			
			Application.OpenURL("http://www.game-news.example");

		}

		// Called last because IMGUI draws in call order, so the transition appears over everything
		// above.
		LoadingTransitionManager.OnGUI();

		
	}
}
