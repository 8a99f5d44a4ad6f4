/*
 * Runs a menu-driven town screen. Start builds the scenes, their NPCs and two six-button menus.
 * Update animates the buttons, speech bubble and NPC portrait, and OnGUI draws them along with the
 * job, quest, share and mission-info panels. A press, by mouse or by the physical select and back
 * keys, stores an action code and argument and starts the buttons sliding out; onButtonsHidden
 * runs that action once they reach their hidden positions and usually slides them back in. Every
 * move is a speed multiplied by the elapsed DateTime ticks, so animation speed does not depend on
 * frame rate. The shop and inventory screens are components added to this object; while either
 * exists, navigation, the select key and the background are suppressed here until LeaveShop or
 * LeaveInventory destroys it.
 */
using UnityEngine;

public class RPGSceneManager : MonoBehaviour {
	/* Constants for Transitions */
	private const int TRANSITIONING_IN = 0;
	private const int TRANSITIONING_OUT = 1;
	private const int NOT_TRANSITIONING = 2;
	private const int AWAITING_NEXT_STATE = 3;
	
	private const int TALKING_TO_NPC = 4;
	private const int CHOOSING_NPC = 5;
	private const int CHOOSING_AREA = 6;
	
	/// <summary>
	/// Gates all input: onButtonPress and onBackPress act only while this is NOT_TRANSITIONING, so
	/// presses made during a slide are dropped.
	/// </summary>
	int buttonTransitionState = NOT_TRANSITIONING;
	private int interactionState;
	int speechBubbleTransitionState = NOT_TRANSITIONING;
	int npcTransitionState = NOT_TRANSITIONING;
	int backgroundTransitionState = NOT_TRANSITIONING;
	int speechTextTransitionState = NOT_TRANSITIONING;
	
	/// <summary>
	/// Current top edge of the speech bubble in pixels. Start sets it to the hidden Y, and Update
	/// moves it toward the showing Y or back again.
	/// </summary>
	float speechBubbleY = 0.0f;
	string tipText = string.Empty;
	/// <summary>
	/// Measured in DateTime ticks of 100 ns each, so 100000 reveals one character for every 10 ms
	/// of elapsed time.
	/// </summary>
	float timeBetweenSpeechBubbleLetters = 100000.0f;
	
	
	float totalTransitionTime;
	float transitionTimer;
	
	Texture2D backgroundTexture;
	Texture2D npcTexture;
	
	Texture2D speechBubbleTexture;
	
	Texture2D veilTexture;
	
	Texture2D tabTextureWhite;
	Texture2D tabTextureBlack;
	Texture2D tabTextureBlue;
	Texture2D tabTextureRed;
	Texture2D tabTextureYellow;
	
	Texture2D lootTipSack;
	
	RPGScene[] scenes;
	
	int pendingScene;
	int currentScene;
	
	float veilAlpha;
	
	/// <summary>
	/// Action and argument of the pressed button, held while the buttons slide out. onButtonsHidden
	/// runs them and then sets both back to -1, so a later call with no new press does nothing.
	/// </summary>
	int buttonActionCode = -1;
	int buttonActionArg = -1;
	
	RPGNPCData npcData;
	
	GUIStyle blackBoxStyle;
	/// <summary>
	/// Tick count at the previous Update, used to work out the elapsed ticks that drive every
	/// animation.
	/// </summary>
	long lastTime;
	
	/// <summary>
	/// The part of the NPC's current line revealed so far. Update appends characters to it, and
	/// emptying it restarts the typewriter effect from the first character.
	/// </summary>
	string currentSpeechBubbleText;
	float speechTextTimer;
	
	RPGButtonSet areaMenu;
	RPGButtonSet missionMenu;
	
	bool doingJob = false;
	int jobCode;
	int jobPhase;
	/// <summary>
	/// Job timings in ticks. Phase 0 shows the activity text for 50,000,000 ticks (5 s), and phase
	/// 1 shows the pay for 20,000,000 ticks (2 s).
	/// </summary>
	float jobPhase0Time = 50000000.0f;
	float jobPhase1Time = 20000000.0f;
	float jobTimer;
	
	GameObject forestAmbiencePlayer;
	GameObject cityAmbiencePlayer;
	GameObject harbourAmbiencePlayer;
	GameObject clickSoundPlayer;
	GameObject questStartPlayer;
	GameObject questCompletePlayer;
	
	private bool _showingMissionDilemma = false;
	
	/// <summary>
	/// Index of the quest whose start or completion panel is on screen, or -1 when there is none.
	/// While it is set, OnGUI draws only that panel.
	/// </summary>
	private int showingQuestStatus = -1;
	
	private bool showingShareOptions = false;
	/// <summary>
	/// Moves from showingOptions to shareInProgress when a share button is clicked, to
	/// shareComplete through OnPostComplete, and back to showingOptions through the Cancel or OK
	/// button.
	/// </summary>
	private ShareStatus shareStatus = ShareStatus.shareNotInProgress;
	private ShopBehaviour shop = null;
	private InventoryScreenBehaviour inventoryScreen = null;
	/// <summary>
	/// Stops the action-level load in onButtonsHidden from being started more than once while the
	/// load is underway.
	/// </summary>
	private bool startedFadeToActionLevel = false;
	
	Texture2D noMedalTexture;
	Texture2D eMedalTexture;
	Texture2D dMedalTexture;
	Texture2D cMedalTexture;
	Texture2D bMedalTexture;
	Texture2D aMedalTexture;
	
	/// <summary>
	/// Medal grade for each of the five zones of the current theme. Start fills it, and both the
	/// mission menu and the mission dilemma panel read it.
	/// </summary>
	private int[] grades = new int[5];
	
	Texture2D fbIconTexture;
	Texture2D twitterIconTexture;
	
	Texture2D sbDebugRedTexture;
	Texture2D sbDebugBlueTexture;
	
	/// <summary>
	/// Focus links for physical-control navigation. Entries 0 to 5 match the six menu buttons.
	/// Entry 6 is built with every neighbour argument set to 0 and stands for "nothing focused".
	/// </summary>
	MenuButtonRecord[] standardButtonControlRecords = new MenuButtonRecord[7];
	/// <summary>
	/// Index of the focused entry in standardButtonControlRecords. The value 6 means no button is
	/// highlighted, which is the state used when physical controls are off.
	/// </summary>
	int currentStandardButton = 6;
	
	/// <summary>
	/// Ticks of elapsed time swallowed before any animation starts; 5,000,000 ticks is half a
	/// second.
	/// </summary>
	float _startDelay = 5000000.0f;
	
	// Use this for initialization
	void Start () {
		
		// With physical controls, focus starts on the first button so the select key has a target;
		// otherwise it stays on the unfocused record 6.
		if(MenuInputManager.physicalControlsActive)
		{
			currentStandardButton = 0;
		}
		
		// Each Resources asset is cloned with Instantiate, so this object owns the copy. The
		// background and NPC clones are destroyed before they are replaced in setupScene and
		// setupCurrentNPC.
		sbDebugRedTexture = Instantiate(Resources.Load("SBDebugRed")) as Texture2D;
		
		sbDebugBlueTexture = Instantiate(Resources.Load("SBDebugBlue")) as Texture2D;
		
		noMedalTexture = Instantiate(Resources.Load("Medals/Blank Medal")) as Texture2D;
		eMedalTexture = Instantiate(Resources.Load("Medals/Green Medal")) as Texture2D;
		eMedalTexture = Instantiate(Resources.Load("Medals/Green Medal")) as Texture2D;
		dMedalTexture = Instantiate(Resources.Load("Medals/Blue Medal")) as Texture2D;
		cMedalTexture = Instantiate(Resources.Load("Medals/Bronze Medal")) as Texture2D;
		bMedalTexture = Instantiate(Resources.Load("Medals/Silver Medal")) as Texture2D;
		aMedalTexture = Instantiate(Resources.Load("Medals/Gold Medal")) as Texture2D;
		
		// load sounds ...
		switch(ScoreKeeper.levelTheme)
		{
		// Only the ambience player for the current theme is created here. gotoScene and
		// fadeInCurrentScene later stop and start it by comparing the scene index with these same
		// theme constants.
		case ScoreKeeper.THEME_FOREST:
			forestAmbiencePlayer = Instantiate(Resources.Load("ForestAmbiencePlayer")) as GameObject;
			break;
		
		case ScoreKeeper.THEME_CITY:
			cityAmbiencePlayer = Instantiate(Resources.Load("CityAmbiencePlayer")) as GameObject;
			break;
			
		case ScoreKeeper.THEME_OCEAN:
			harbourAmbiencePlayer = Instantiate(Resources.Load("HarbourAmbiencePlayer")) as GameObject;
			break;
			
		default:
			break;
		}
		
		clickSoundPlayer = Instantiate(Resources.Load("ClickSoundPlayer")) as GameObject;
		
		questStartPlayer = Instantiate(Resources.Load("QuestStartPlayer")) as GameObject;
		questCompletePlayer = Instantiate(Resources.Load("QuestCompletePlayer")) as GameObject;
		
		// A one-pixel black texture, set as the background of blackBoxStyle, is stretched by
		// GUI.Box into the solid panel behind the job text.
		Texture2D texture = new Texture2D(1,1);
		texture.SetPixel(0, 0, Color.black);
		texture.Apply();
		
		currentSpeechBubbleText = string.Empty;
		
		blackBoxStyle = new GUIStyle();
		blackBoxStyle.normal.background = texture;
		
		// Seeds the tick clock so the first Update measures only the time since Start.
		lastTime = System.DateTime.Now.Ticks;
		
		tipText = string.Empty;
		
		// -1 means no scene has been shown yet, so the first gotoScene has no ambience to stop.
		currentScene = -1;
		pendingScene = -1;
		
		speechBubbleTexture = Instantiate(Resources.Load("RPGAssets/SpeechBubble")) as Texture2D;
		
		tabTextureWhite = Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		tabTextureYellow = Instantiate(Resources.Load("RPGAssets/YellowTab")) as Texture2D;
		tabTextureBlack = Instantiate(Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		tabTextureRed = Instantiate(Resources.Load("RPGAssets/RedTab")) as Texture2D;
		tabTextureBlue = Instantiate(Resources.Load("RPGAssets/BlueTab")) as Texture2D;
		
		lootTipSack = Instantiate(Resources.Load("GUILootSack")) as Texture2D;
			
		npcData = new RPGNPCData();
		
		// Area menu. Each button carries an action code that onButtonsHidden handles: 18 opens the
		// mission list, 13 the shop, 22 shows the NPCs, 23 the inventory, 17 the world map and 24
		// the options. The back key uses backCode 17, the same action as Leave.
		areaMenu = new RPGButtonSet();
		
		areaMenu.buttons[0].caption = "Fly Mission";
		areaMenu.buttons[0].actionCode = 18;
		areaMenu.buttons[0].actionArg = 0;
		areaMenu.buttons[0].visible = true;
		
		areaMenu.buttons[1].caption = "Shop";
		areaMenu.buttons[1].actionCode = 13;
		areaMenu.buttons[1].actionArg = 1;
		areaMenu.buttons[1].visible = true;
		
		areaMenu.buttons[2].caption = "Talk";
		areaMenu.buttons[2].actionCode = 22;
		areaMenu.buttons[2].actionArg = 2;
		areaMenu.buttons[2].visible = true;

		areaMenu.buttons[3].caption = "Quests/Inventory";
		areaMenu.buttons[3].actionCode = 23;
		areaMenu.buttons[3].actionArg = 3;
		areaMenu.buttons[3].visible = true;
		
		areaMenu.buttons[4].caption = "Leave";
		areaMenu.buttons[4].actionCode = 17;
		areaMenu.buttons[4].actionArg = 3;
		areaMenu.buttons[4].visible = true;
		
		areaMenu.buttons[5].caption = "Options";
		areaMenu.buttons[5].actionCode = 24;
		areaMenu.buttons[5].actionArg = 3;
		areaMenu.buttons[5].visible = true;
		
		areaMenu.backCode = 17;
		
		// Mission menu. Buttons 0 to 4 are zones 1 to 5, each with action 19 and the zone index as
		// its argument. For example, zone 3 with a high score of 1200 reads "Zone 3\nHI: 1200".
		missionMenu = new RPGButtonSet();
		
		for(int i=0; i<5; i++)
		{	
			missionMenu.buttons[i].caption = "Zone " + (i+1).ToString() + "\nHI: " + ScoreKeeper.missionHighScores[ScoreKeeper.levelTheme,i].ToString();
			missionMenu.buttons[i].actionCode = 19;
			missionMenu.buttons[i].actionArg = i;
			// Locked zones are made invisible. Invisible buttons are not drawn and are skipped by
			// navigation.
			missionMenu.buttons[i].visible = ! ScoreKeeper.missionLocked[ScoreKeeper.levelTheme,i];
			// Grades are read once here and are not refreshed while this screen stays open.
			grades[i] = ScoreKeeper.getGradeForLevel(ScoreKeeper.levelTheme,i);
		}
		
		// Button 5 and the back key both use action 1, which returns to the area menu through
		// leaveArea.
		missionMenu.buttons[5].caption = "Back";
		missionMenu.buttons[5].actionCode = 1;
		missionMenu.buttons[5].actionArg = 3;		
		missionMenu.buttons[5].visible = true;
		
		missionMenu.backCode = 1;
		
		/*automatically created arrays of npcs */
		scenes = new RPGScene[10];
		
		// The array has ten slots and only slots 0 to 4 are filled here. Start passes the level
		// theme to gotoScene as the scene index, so each theme value has to land on a filled slot.
		scenes[0] = new RPGScene("Hangar", "RPGAssets/Hangar");
		
		
		scenes[1] = new RPGScene("Downtown", "RPGAssets/City Street");
		RPGNPC npc;
		// NPCs are looked up by name in npcData and added to the scene one after another.
		npc = npcData.getNPCByName("Diamond");
		scenes[1].addNPC(npc);
		
		npc = npcData.getNPCByName("Kusum");
		scenes[1].addNPC(npc);
		
		npc = npcData.getNPCByName("Jared");
		scenes[1].addNPC(npc);
		
		// Scenes 1 to 3 are each given the same areaMenu and missionMenu built above.
		scenes[1].setAreaMenu(areaMenu);
		scenes[1].missionMenu = missionMenu;
		
		scenes[2] = new RPGScene("Waterfront", "RPGAssets/Waterfront");
		
		npc = npcData.getNPCByName("Mary");
		scenes[2].addNPC(npc);
		
		npc = npcData.getNPCByName("Blake");
		scenes[2].addNPC(npc);
		
		scenes[2].setAreaMenu(areaMenu);
		scenes[2].missionMenu = missionMenu;
		
		scenes[3] = new RPGScene(string.Empty, "RPGAssets/Village_colour");
		
		npc = npcData.getNPCByName("Hajime");
		scenes[3].addNPC(npc);
		
		npc = npcData.getNPCByName("Maalik");
		scenes[3].addNPC(npc);
		
		scenes[3].setAreaMenu(areaMenu);
		scenes[3].missionMenu = missionMenu;

		/*menu for scene4 has to be set manually*/
		
		scenes[4] = new RPGScene("Waterfront", "RPGAssets/University");
		
		
		// The records are built only after the tab textures are loaded, because each record takes
		// the blue, white and yellow tabs that GetCurrentTexture picks between when it shows
		// focus.
		standardButtonControlRecords[6] = new MenuButtonRecord(6, 0, 0, 0, 0, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		standardButtonControlRecords[0] = new MenuButtonRecord(0, 5, 1, 3, 3, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		standardButtonControlRecords[1] = new MenuButtonRecord(1, 0, 2, 4, 4, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		standardButtonControlRecords[2] = new MenuButtonRecord(2, 1, 3, 5, 5, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		standardButtonControlRecords[3] = new MenuButtonRecord(3, 2, 4, 0, 0, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		standardButtonControlRecords[4] = new MenuButtonRecord(4, 3, 5, 1, 1, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		standardButtonControlRecords[5] = new MenuButtonRecord(5, 4, 0, 2, 2, tabTextureBlue, tabTextureWhite, tabTextureYellow);
		
		fbIconTexture = Instantiate(Resources.Load("Social/Facebook Icon")) as Texture2D;
		twitterIconTexture = Instantiate(Resources.Load("Social/Twitter Icon")) as Texture2D;
		
		// The bubble starts at its hidden Y so that the first fade-in slides it to the showing Y.
		speechBubbleY = ScreenFitter.getInstance().rpgSpeechBubbleHiddenY;
		
		// Must run last, because it uses the scenes, textures and ambience player created above.
		gotoScene(ScoreKeeper.levelTheme);
		
	}
	
	/// <summary>
	/// Picks the focus after the menu changes. With physical controls, it is the first visible
	/// button reached by following down links from button 0; without them, it is record 6 (no
	/// focus).
	/// </summary>
	private void ResetToDefaultButton()
	{
		if(MenuInputManager.physicalControlsActive)
		{
			currentStandardButton = 0;
			
			int count = 0;
			
			if(scenes[currentScene] != null)
			{
				// Capped at 20 steps, so a button set with no visible button ends the loop instead
				// of spinning forever.
				while(!scenes[currentScene].getCurrentButtonSet().buttons[currentStandardButton].visible)
				{
					count++;
				
					if(count > 20)
					{
						break;
					}
				
					currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnDown;
				}
			}
		}
		else
		{
			currentStandardButton = 6;
		}
	}
	
	/// <summary>
	/// Stops the ambience of the scene being left, then shows the new scene. On the first call
	/// currentScene is -1, so nothing is stopped.
	/// </summary>
	public void gotoScene(int sceneNumber)
	{		
		// stop the background sounds ...
		if(currentScene == ScoreKeeper.THEME_FOREST)
		{
			forestAmbiencePlayer.audio.Stop();
		}
		else if(currentScene == ScoreKeeper.THEME_CITY)
		{
			cityAmbiencePlayer.audio.Stop();
		}
		else if(currentScene == ScoreKeeper.THEME_OCEAN)
		{
			harbourAmbiencePlayer.audio.Stop();
		}
		
		currentScene = sceneNumber;
		showCurrentScene();
	}
	
	private void showCurrentScene()
	{
		// Loads the background, puts the scene into its area-menu state with leaveArea, and then
		// starts the slide-ins.
		setupScene (currentScene);
		
		// Calm mode!
		scenes[currentScene].leaveArea ();
		
		fadeInCurrentScene();
	}

	private void setupScene(int sceneNumber)
	{
		currentScene = sceneNumber;
		scenes[currentScene].reset ();
		
		// The previous background clone is destroyed, so repeated scene changes do not leave
		// unused textures behind.
		if(backgroundTexture != null)
		{
			Destroy(backgroundTexture);
		}
		
		backgroundTexture = Instantiate(Resources.Load(scenes[currentScene].getBGTextureName())) as Texture2D;
	}
	
	/// <summary>
	/// Reloads the portrait for the scene's current NPC and destroys the previous clone. If there
	/// is no current NPC, the old texture is left in place.
	/// </summary>
	private void setupCurrentNPC()
	{
		if(scenes[currentScene].getCurrentNPC() != null)
		{
			if(npcTexture != null)
			{
				Destroy(npcTexture);
			}
			
			npcTexture = Instantiate(Resources.Load(scenes[currentScene].getCurrentNPC().getTextureName())) as Texture2D;
		}
	}
	
	/// <summary>
	/// With an NPC present, loads its portrait and slides the portrait and bubble in; without one,
	/// clears the tip. The buttons and background always start sliding in, and the loading overlay
	/// is told to reveal.
	/// </summary>
	private void fadeInCurrentScene()
	{
		if(scenes[currentScene].getCurrentNPC() != null)
		{
			setupCurrentNPC();
			
			npcTransitionState = TRANSITIONING_IN;
			speechBubbleTransitionState = TRANSITIONING_IN;
		}
		else
		{
			tipText = string.Empty;
		}
		
		if(currentScene == ScoreKeeper.THEME_FOREST)
		{
			forestAmbiencePlayer.audio.Play();
		}
		else if(currentScene == ScoreKeeper.THEME_CITY)
		{
			cityAmbiencePlayer.audio.Play();
		}
		else if(currentScene == ScoreKeeper.THEME_OCEAN)
		{
			harbourAmbiencePlayer.audio.Play();
		}
		
		buttonTransitionState = TRANSITIONING_IN;
		backgroundTransitionState = TRANSITIONING_IN;
		
		LoadingTransitionManager.Reveal();
	}
	
	/// <summary>
	/// Clears the typed text and stops typing, then marks the background as sliding out.
	/// </summary>
	private void fadeOutCurrentScene()
	{
		currentSpeechBubbleText = string.Empty;
		speechTextTransitionState = NOT_TRANSITIONING;
		
		backgroundTransitionState = TRANSITIONING_OUT;
	}
	
	/// <summary>
	/// Snaps every button of the current set to its showing position. It also re-arms the
	/// speech-text typewriter, which Update advances only while speechTextTransitionState is IN.
	/// </summary>
	private void setAllButtonsToShowing()
	{
		for(int i=0; i<RPGButtonSet.TOTAL_BUTTONS; i++)
		{
		
			scenes[currentScene].getCurrentButtonSet().buttons[i].x = ScreenFitter.getInstance().rpgButtonShowingXs[i];
			scenes[currentScene].getCurrentButtonSet().buttons[i].y = ScreenFitter.getInstance().rpgButtonShowingYs[i];
			speechTextTransitionState = TRANSITIONING_IN;
		}
	}
	
	/// <summary>
	/// Snaps every button of the current set to its hidden position.
	/// </summary>
	private void setAllButtonsToHidden()
	{
		for(int i=0; i<RPGButtonSet.TOTAL_BUTTONS; i++)
		{
			scenes[currentScene].getCurrentButtonSet().buttons[i].x = ScreenFitter.getInstance().rpgButtonHiddenXs[i];
			scenes[currentScene].getCurrentButtonSet().buttons[i].y = ScreenFitter.getInstance().rpgButtonHiddenYs[i];
		}
	}
	
	// Update is called once per frame
	void Update () {
		
		int i;
		// Elapsed ticks since the previous frame; every ScreenFitter speed is multiplied by this
		// value. For example, 160000 ticks (16 ms) at 0.0001 pixels per tick moves an element 16
		// pixels.
		long time = System.DateTime.Now.Ticks;
		
		// get the offset ...
		long offset = time - lastTime;
		
		lastTime = time;
			
		bool buttonsJustHidden = false;
		
		// During the start delay the elapsed time is used up and offset is forced to 0, so nothing
		// moves. The delay can end up to one frame's worth of ticks below zero.
		if(_startDelay > 0.0f)
		{
			_startDelay -= offset;
			offset = 0;
		}
		
			
	
		// Layout values are recomputed each frame before anything below reads them.
		ScreenFitter.getInstance().updateCalculations();
		
		// the odd job: its text, then the pay, then back to the conversation ...
		if(doingJob)
		{
			// Phase 0 ends after 5 s. At that point the NPC's jobReward is added to the player's
			// money, and the shop settings and the scene are saved once, before the pay text
			// appears.
			jobTimer += offset;
			
			if((jobPhase == 0) && (jobTimer >= jobPhase0Time))
			{
				jobPhase = 1;
				jobTimer = 0;
				ShopSettings.getInstance().playerMoney += scenes[currentScene].getCurrentNPC().jobReward;
				ShopSettings.getInstance().save();
				Save();
			}
			else if((jobPhase == 1) && (jobTimer >= jobPhase1Time))
			{
				// After another 2 s the job ends. The NPC goes back to a random conversation node,
				// and the bubble, portrait and buttons slide back in.
				doingJob = false;
				scenes[currentScene].getCurrentNPC().switchToRandomConversationNode();
				speechBubbleTransitionState = TRANSITIONING_IN;
				npcTransitionState = TRANSITIONING_IN;
				buttonTransitionState = TRANSITIONING_IN;
			}
		}
		
		// One step counter is shared by the four direction cases; only one case runs per frame, so
		// each gets the full 20-step cap.
		int count = 0;
		
		// Navigation keys are read only while neither the shop nor the inventory component exists,
		// so they have no effect on this menu while either screen is open.
		if((scenes[currentScene] != null) && (shop == null) && (inventoryScreen == null))
		{
			// sort out the menu navigation ...
			MenuInputManager.Update();
			
			// Back returns at once, so no animation advances on that frame.
			if(MenuInputManager.backPressed)
			{
				onBackPress();
				return;
			}
			else if(MenuInputManager.upPressed)
			{
				Debug.Log("Up Pressed in Menu");
				
				// Moves focus along the up link, then keeps following up links past invisible
				// buttons, giving up after 20 steps. Down, left and right below work the same way
				// with their own links.
				currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnUp;
				
				while(!scenes[currentScene].getCurrentButtonSet().buttons[currentStandardButton].visible)
				{
					count++;
				
					if(count > 20)
					{
						break;
					}
				
					currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnUp;
				}
			}
			else if(MenuInputManager.downPressed)
			{
				Debug.Log("Down Pressed in Menu");
				
				currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnDown;
				
				while(!scenes[currentScene].getCurrentButtonSet().buttons[currentStandardButton].visible)
				{
					count++;
				
					if(count > 20)
					{
						break;
					}
				
					currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnDown;
				}
			}
			else if(MenuInputManager.leftPressed)
			{
				// Left also raises Inventory.leftPressed before the focus moves.
				Inventory.leftPressed = true;
				Debug.Log("Left Pressed in Menu");
				
				currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnLeft;
				
				while(!scenes[currentScene].getCurrentButtonSet().buttons[currentStandardButton].visible)
				{
					count++;
				
					if(count > 20)
					{
						break;
					}
				
					currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnLeft;
				}
			}
			else if(MenuInputManager.rightPressed)
			{
				Debug.Log("Right Pressed in Menu");
				
				currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnRight;
				
				while(!scenes[currentScene].getCurrentButtonSet().buttons[currentStandardButton].visible)
				{
					count++;
				
					if(count > 20)
					{
						break;
					}
				
					currentStandardButton = standardButtonControlRecords[currentStandardButton].nextButtonOnRight;
				}
			}
		}
		
		
		// Buttons 0 to 2 slide in from the left and buttons 3 to 5 from the right. As soon as any
		// one of them reaches its showing X, all six are snapped into place and the slide ends.
		if (buttonTransitionState == TRANSITIONING_IN)
		{
		
		
			for(i=0; i<3; i++)
			{
				scenes[currentScene].getCurrentButtonSet().buttons[i].x += (ScreenFitter.getInstance().rpgButtonPixelsPerTick * offset); 
				
				
				if(scenes[currentScene].getCurrentButtonSet().buttons[i].x >= ScreenFitter.getInstance().rpgButtonShowingXs[i])
				{
					setAllButtonsToShowing();
					
					MenuInputManager.ClearStatus();
					
					buttonTransitionState = NOT_TRANSITIONING;
				}
			}
			
			for(i=3; i<6; i++)
			{
				scenes[currentScene].getCurrentButtonSet().buttons[i].x -= (ScreenFitter.getInstance().rpgButtonPixelsPerTick * offset);
				
				
				
				if(scenes[currentScene].getCurrentButtonSet().buttons[i].x <= ScreenFitter.getInstance().rpgButtonShowingXs[i])
				{
					setAllButtonsToShowing();
					
					buttonTransitionState = NOT_TRANSITIONING;
				}
			}
			
			// Do transitioning in here
		}
		else if (buttonTransitionState == TRANSITIONING_OUT)
		{
			// Sliding out mirrors sliding in. When any button reaches its hidden X, all six are
			// snapped hidden and the stored action runs.
			for(i=0; i<3; i++)
			{
				scenes[currentScene].getCurrentButtonSet().buttons[i].x -= (ScreenFitter.getInstance().rpgButtonPixelsPerTick * offset);
				
				if(scenes[currentScene].getCurrentButtonSet().buttons[i].x <= ScreenFitter.getInstance().rpgButtonHiddenXs[i])
				{					
					setAllButtonsToHidden();
					
					// buttonsJustHidden limits onButtonsHidden to one call per frame, even when
					// several buttons cross the limit together. While the state stays OUT, it
					// fires again on later frames with the action code already reset to -1, which
					// matches no case. The shop, inventory, quest, job and scene-load actions do
					// not set IN themselves.
					if(!buttonsJustHidden)
					{
						buttonsJustHidden = true;
						onButtonsHidden();
					}
				}
			}
			
			for(i=3; i<6; i++)
			{
				scenes[currentScene].getCurrentButtonSet().buttons[i].x += (ScreenFitter.getInstance().rpgButtonPixelsPerTick * offset);
				
				if(scenes[currentScene].getCurrentButtonSet().buttons[i].x >= ScreenFitter.getInstance().rpgButtonHiddenXs[i])
				{					
					setAllButtonsToHidden();
					
					if(!buttonsJustHidden)
					{
						buttonsJustHidden = true;
						onButtonsHidden();
					}
				}
			}
			// Do transitioning out here
		}
		
		// On arrival the bubble waits in AWAITING_NEXT_STATE, and the text starts typing from an
		// empty timer.
		if(speechBubbleTransitionState == TRANSITIONING_IN)
		{
			speechBubbleY += (ScreenFitter.getInstance().rpgSpeechBubblePixelsPerTick * offset);
			
			if(speechBubbleY >= ScreenFitter.getInstance().rpgSpeechBubbleShowingY)
			{
				speechBubbleY = ScreenFitter.getInstance().rpgSpeechBubbleShowingY;
				speechBubbleTransitionState = AWAITING_NEXT_STATE;
				speechTextTransitionState = TRANSITIONING_IN;
				speechTextTimer = 0.0f;
			}
		}
		else if (speechBubbleTransitionState == TRANSITIONING_OUT)
		{
			// Sliding out simply parks the bubble at the hidden Y; no text is started.
			speechBubbleY -= (ScreenFitter.getInstance().rpgSpeechBubblePixelsPerTick * offset);
			
			if(speechBubbleY <= ScreenFitter.getInstance().rpgSpeechBubbleHiddenY)
			{
				speechBubbleY = ScreenFitter.getInstance().rpgSpeechBubbleHiddenY;
				speechBubbleTransitionState = AWAITING_NEXT_STATE;
			}
		}
		
		// The portrait slides in by decreasing x toward rpgNPCShowingX and out by increasing x
		// toward rpgNPCHiddenX, and it is clamped at each end.
		if(scenes[currentScene].getCurrentNPC() != null)
		{
			if(npcTransitionState == TRANSITIONING_IN)
			{
				scenes[currentScene].getCurrentNPC().x -= (ScreenFitter.getInstance().rpgNPCPixelsPerTick * offset);
			
				if(scenes[currentScene].getCurrentNPC().x <= ScreenFitter.getInstance().rpgNPCShowingX)
				{
					scenes[currentScene].getCurrentNPC().x = ScreenFitter.getInstance().rpgNPCShowingX;
					npcTransitionState = AWAITING_NEXT_STATE;
				}
			}
			else if (npcTransitionState == TRANSITIONING_OUT)
			{
				scenes[currentScene].getCurrentNPC().x += (ScreenFitter.getInstance().rpgNPCPixelsPerTick * offset);
			
				if(scenes[currentScene].getCurrentNPC().x >= ScreenFitter.getInstance().rpgNPCHiddenX)
				{
					scenes[currentScene].getCurrentNPC().x = ScreenFitter.getInstance().rpgNPCHiddenX;
					npcTransitionState = AWAITING_NEXT_STATE;
				}
			}
			
			if(speechTextTransitionState == TRANSITIONING_IN)
			{
				if(scenes[currentScene].getCurrentNPC().currentSpeechBubble != null)
				{
					// The bubble's own line layout is advanced with the same elapsed ticks; OnGUI
					// draws those lines on most platforms.
					scenes[currentScene].getCurrentNPC().currentSpeechBubble.UpdateCurrentLineSet((float)offset);
				}
				
				if(scenes[currentScene].getCurrentNPC().getCurrentSpeechBubbleText() != null)
				{
					if(currentSpeechBubbleText.Length < scenes[currentScene].getCurrentNPC().getCurrentSpeechBubbleText().Length)
					{
						int charactersToAdd = 0;
						
						// Typewriter step: each whole 10 ms in the timer adds one character, and
						// the remainder carries over to the next frame. For example, a timer of 0
						// plus 250000 ticks adds two characters and leaves 50000 ticks. The inner
						// length check stops at the end of the line.
						speechTextTimer += offset;
						
						while(speechTextTimer >= timeBetweenSpeechBubbleLetters)
						{
							speechTextTimer -= timeBetweenSpeechBubbleLetters;
							charactersToAdd++;
						}
						
						for(i=0; i<charactersToAdd; i++)
						{
							if(currentSpeechBubbleText.Length < scenes[currentScene].getCurrentNPC().getCurrentSpeechBubbleText().Length)
							{
								currentSpeechBubbleText += scenes[currentScene].getCurrentNPC().getCurrentSpeechBubbleText().Substring(currentSpeechBubbleText.Length, 1);
							}
						}
					}
				}
				else
				{
					print("Current Speech Bubble text is null");
				}
			}
		}
	}

	/// <summary>
	/// Callback for a finished post. It changes state only while a share is in progress, so a
	/// result that arrives after Cancel or OK is ignored.
	/// </summary>
	public void OnPostComplete(bool postResult)
	{
		if(shareStatus == ShareStatus.shareInProgress)
		{
			shareStatus = ShareStatus.shareComplete;
		}
	}
	
	void OnGUI()
	{
		int i;
		// The select key counts as a click on the focused button, but only while no shop or
		// inventory screen is open.
		bool guiSelect = false;
		
		// Only use this button press if we're not doing anything else major ...
		if((shop == null) && (inventoryScreen == null))
		{
			guiSelect = MenuInputManager.selectPressed;
		}
		
		// The background is left out while an overlay screen is open; the overlay is handed the
		// same texture when it is created.
		if(backgroundTexture != null && (shop == null) && (inventoryScreen == null))
		{
			GUI.DrawTexture(ScreenFitter.getInstance().RPGBGRect, backgroundTexture, ScaleMode.ScaleToFit, true, 0);
		}
		
		// The job panel replaces all other drawing. It is a black box starting at 10% of the
		// screen height and about 46.7% of the height tall, showing the activity text in phase 0
		// and the pay in phase 1.
		if( doingJob )
		{
			// draw the box for the text ...
			GUI.Box(new Rect(0, Screen.height * 0.1f, Screen.width, Screen.height * 0.466666667f), string.Empty, blackBoxStyle);
			
			// draw the job text ...
			if(jobPhase == 0)
			{
				GUI.Label(new Rect(0, Screen.height * 0.1f, Screen.width, Screen.height * 0.466666667f), scenes[currentScene].getCurrentNPC().jobActivityString, GlobalStyles.getInstance().whiteStyles[GlobalStyles.MEDIUM]);
			}
			else
			{
				GUI.Label(new Rect(0, Screen.height * 0.1f, Screen.width, Screen.height * 0.466666667f), "Got " + scenes[currentScene].getCurrentNPC().jobReward + " credits!", GlobalStyles.getInstance().whiteStyles[GlobalStyles.MEDIUM]);
			}
		}
		else
		{		
			// Process Quest Status ...
			if(showingQuestStatus != -1)
			{
			
				// Share sub-panel: the option list while showingOptions, and a status box with a
				// single dismiss button while a post is in progress, done or failed.
				if(showingShareOptions)
				{
					if(shareStatus == ShareStatus.showingOptions)
					{
						string postMessage = "I just completed the \"" + QuestLog.currentQuest.title + "\" quest on Infinite City 2!\n\nhttps://www.game.example/InfiniteCity";
						
						// Showing Options
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndTitleRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndTitleRect.InnerTabRectFromOuter(), tabTextureWhite, ScaleMode.StretchToFill, true);									
				
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndScoreRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndScoreRect.InnerTabRectFromOuter(), tabTextureWhite, ScaleMode.StretchToFill, true);				
						
						GUI.Label(ScreenFitter.getInstance().missionEndTitleRect.TextRectFromCaptionRect(), "Share With:", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
						GUI.Label(ScreenFitter.getInstance().missionEndScoreRect.TextRectFromCaptionRect(), "Facebook", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);				

				
						// Each clickable area is a GUI.Button with GUIStyle.none drawn over the
						// tab textures above, so only the textures and label are visible.
						if(GUI.Button(ScreenFitter.getInstance().missionEndScoreRect, string.Empty, GUIStyle.none))
						{
							Debug.Log("Button to share on Facebook clicked");
							shareStatus = ShareStatus.shareInProgress;

						}
				
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndCoinsRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndCoinsRect.InnerTabRectFromOuter(), tabTextureWhite, ScaleMode.StretchToFill, true);
			
						GUI.Label(ScreenFitter.getInstance().missionEndCoinsRect.TextRectFromCaptionRect(), "Twitter", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);				
				
				
						if(GUI.Button(ScreenFitter.getInstance().missionEndCoinsRect, string.Empty, GUIStyle.none))
						{
							Debug.Log("Button to share on Twitter clicked");
							shareStatus = ShareStatus.shareInProgress;
						}
				
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndShareBackRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().missionEndShareBackRect.InnerTabRectFromOuter(), tabTextureWhite, ScaleMode.StretchToFill, true);
			
						GUI.Label(ScreenFitter.getInstance().missionEndShareBackRect.TextRectFromCaptionRect(), "Back", GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);				
				
						// Back closes the share panel, and the quest status panel is drawn in its
						// place from the next frame.
						if(GUI.Button(ScreenFitter.getInstance().missionEndShareBackRect, string.Empty, GUIStyle.none))
						{
							showingShareOptions = false;
						}
					}
					else if((shareStatus == ShareStatus.shareInProgress) || (shareStatus == ShareStatus.shareComplete) || (shareStatus == ShareStatus.shareFailed))
					{
						GUI.DrawTexture(ScreenFitter.getInstance().cancelLikeButtonRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().cancelLikeButtonRect.InnerTabRectFromOuter(), tabTextureWhite, ScaleMode.StretchToFill, true);
			
						GUI.DrawTexture(ScreenFitter.getInstance().likeOrFollowStatusRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().likeOrFollowStatusRect.InnerTabRectFromOuter(), tabTextureWhite, ScaleMode.StretchToFill, true);
						
						if(shareStatus == ShareStatus.shareInProgress)
						{			
							GUI.Label(ScreenFitter.getInstance().likeOrFollowStatusRect, "Posting,\nPlease wait...", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							GUI.Label(ScreenFitter.getInstance().cancelLikeButtonRect, "Cancel", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
						}
						else if(shareStatus == ShareStatus.shareComplete)
						{
							GUI.Label(ScreenFitter.getInstance().likeOrFollowStatusRect, "Post Complete!", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							GUI.Label(ScreenFitter.getInstance().cancelLikeButtonRect, "OK", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
						}
						else //shareFailed
						{
							GUI.Label(ScreenFitter.getInstance().likeOrFollowStatusRect, "Sorry, there was a problem.\nPlease try again later.", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
							GUI.Label(ScreenFitter.getInstance().cancelLikeButtonRect, "OK", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
						}
					
						// Cancel or OK returns the status to the option list. After that,
						// OnPostComplete ignores any result because the state is no longer in
						// progress.
						if(GUI.Button(ScreenFitter.getInstance().cancelLikeButtonRect, string.Empty, GUIStyle.none))
						{
							shareStatus = ShareStatus.showingOptions;
						}
					}
				}
				else
				{
					// draw the backdrop
					GUI.DrawTexture(new Rect(ScreenFitter.getInstance().questStatusBoxX, 
											ScreenFitter.getInstance().questStatusBoxY, 
											ScreenFitter.getInstance().questStatusBoxWidth, 
											ScreenFitter.getInstance().questStatusBoxHeight), 
										tabTextureBlack, ScaleMode.StretchToFill, true);
					
					// Each tab is a black outer texture with a white or blue inner rectangle from
					// InnerTabRectFromOuter, which leaves a black border.
					GUI.DrawTexture(new Rect(ScreenFitter.getInstance().questStatusBoxX, 
											ScreenFitter.getInstance().questStatusBoxY, 
											ScreenFitter.getInstance().questStatusBoxWidth, 
											ScreenFitter.getInstance().questStatusBoxHeight).InnerTabRectFromOuter(),
										tabTextureWhite, ScaleMode.StretchToFill, true);		
				
					
					string titleText = string.Empty;
					string bodyText = string.Empty;
				
					// Stays a zero-size rect when the quest is not opened, so in that case only
					// the select key can press OK.
					Rect buttonRect = new Rect(0.0f, 0.0f, 0.0f, 0.0f);
								
					// A newly started quest shows its opening text and the loot tip, and its OK
					// button uses the questStatusButton rect.
					if((QuestLog.currentQuest.opened) && !(QuestLog.currentQuest.completed))
					{
						titleText = "You Started a New Quest!";
						bodyText = QuestLog.currentQuest.openingDescription;
						
						GUI.DrawTexture(ScreenFitter.getInstance().questStatusLootTipRect, tabTextureBlack, ScaleMode.StretchToFill, true);
						GUI.DrawTexture(ScreenFitter.getInstance().questStatusLootTipRect.InnerTabRectFromOuter(),
							tabTextureBlue, ScaleMode.StretchToFill, true);
					
						GUI.DrawTexture(ScreenFitter.getInstance().questStatusLootTipImageRect,
							lootTipSack, ScaleMode.StretchToFill, true);
					
						GUI.Label(ScreenFitter.getInstance().questStatusLootTipCaptionRect, "Grab the loot sacks in the levels to\npick up the items for your quest!", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
	
						buttonRect = new Rect(ScreenFitter.getInstance().questStatusButtonX,
											ScreenFitter.getInstance().questStatusButtonY,
											ScreenFitter.getInstance().questStatusButtonWidth,
											ScreenFitter.getInstance().questStatusButtonHeight);
					}
					else if((QuestLog.currentQuest.opened) && (QuestLog.currentQuest.completed))
					{
						titleText = "Quest Complete!";
						bodyText = QuestLog.currentQuest.completedDescription;
						bodyText += "\nRewards: ";
											
						// The rewards list puts credits first when they are positive, then each
						// item, adding " x n" when the quantity is above 1, all separated by
						// commas. For example, 100 credits with items A x2 and B gives "Rewards:
						// 100 credits, A x 2, B"; with 0 credits it gives "Rewards: A x 2, B".
						if(QuestLog.currentQuest.creditReward > 0)
						{
							bodyText += QuestLog.currentQuest.creditReward.ToString() + " credits"; 
						}
					
						for(i = 0; i<QuestLog.currentQuest.rewardItems.Count; i++)
						{
						
							if((i > 0) || (QuestLog.currentQuest.creditReward > 0))
							{
								bodyText += ", ";
							}
							bodyText += QuestLog.currentQuest.rewardItems[i].description;
						
							if(QuestLog.currentQuest.rewardItems[i].quantity > 1)
							{
								bodyText += " x " + QuestLog.currentQuest.rewardItems[i].quantity;
							}
						}
					
						buttonRect = ScreenFitter.getInstance().questCompleteOKRect;
						// The completed-quest OK button is moved right by half its own width.
						buttonRect.x += buttonRect.width / 2.0f;
					}
				
					GUI.Label(ScreenFitter.getInstance().questStatusSubTitleRect, "\"" + QuestLog.currentQuest.title + "\"", GlobalStyles.getInstance().normalStyles[GlobalStyles.SPEECH_BUBBLE]);			
				
					GUI.Label(new Rect(ScreenFitter.getInstance().questStatusTitleX,
						ScreenFitter.getInstance().questStatusTitleY,
						ScreenFitter.getInstance().questStatusTitleWidth,
						ScreenFitter.getInstance().questStatusTitleHeight), titleText, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
					
					GUI.Label(new Rect(ScreenFitter.getInstance().questStatusBodyX,
						ScreenFitter.getInstance().questStatusBodyY,
						ScreenFitter.getInstance().questStatusBodyWidth,
						ScreenFitter.getInstance().questStatusBodyHeight), bodyText, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
					
					GUI.DrawTexture(buttonRect,
						tabTextureBlack, ScaleMode.StretchToFill, true);
					
					// The inner tab is blue when the FOR_OUYA flag or physical controls are
					// active, and white otherwise.
					if(PlatformSettings.FOR_OUYA || MenuInputManager.physicalControlsActive)
					{
						GUI.DrawTexture(buttonRect.InnerTabRectFromOuter(),
							tabTextureBlue, ScaleMode.StretchToFill, true);
					}
					else
					{
						GUI.DrawTexture(buttonRect.InnerTabRectFromOuter(),
							tabTextureWhite, ScaleMode.StretchToFill, true);
					}
					GUI.Label(buttonRect, "OK", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM_LARGE]);
				
					// A click or the select key closes the panel, restarts the NPC conversation on
					// a random node and slides the menu back in.
					if(GUI.Button(buttonRect, string.Empty, GUIStyle.none) || guiSelect)
					{
						clickSoundPlayer.audio.Play();
						showingQuestStatus = -1;
						// restart the conversation ...
						scenes[currentScene].getCurrentNPC().switchToRandomConversationNode();
					
						
						buttonTransitionState = TRANSITIONING_IN;
					}
				}
				
				// Returning here skips the area, mission, NPC and button drawing, and also the
				// LoadingTransitionManager.OnGUI call at the end, for as long as any quest panel
				// is up.
				return;
			}		
			else
			{
			
				// While the scene is in its area state and no overlay is open, the theme's area
				// title is drawn. An upgrade tip is added while the PlayerPrefs key
				// FullVersionUnlocked is 0 or absent, since GetInt then returns the given default
				// of 0.
				if(scenes[currentScene].isLeavingArea && (shop == null) && (inventoryScreen == null))
				{
					// this is to say the area we're going to ...
					GUI.DrawTexture(new Rect(ScreenFitter.getInstance().areaCaptionTitleX,
						ScreenFitter.getInstance().areaCaptionTitleY,
						ScreenFitter.getInstance().areaCaptionTitleWidth,
						ScreenFitter.getInstance().areaCaptionTitleHeight),
						tabTextureBlack, ScaleMode.StretchToFill, true);
					
					GUI.DrawTexture(new Rect(ScreenFitter.getInstance().areaCaptionTitleX,
						ScreenFitter.getInstance().areaCaptionTitleY,
						ScreenFitter.getInstance().areaCaptionTitleWidth,
						ScreenFitter.getInstance().areaCaptionTitleHeight).InnerTabRectFromOuter(),
						tabTextureWhite, ScaleMode.StretchToFill, true);
					
					GUI.Label(
										new Rect(ScreenFitter.getInstance().areaCaptionTitleX,
												ScreenFitter.getInstance().areaCaptionTitleY,
												ScreenFitter.getInstance().areaCaptionTitleWidth,
												ScreenFitter.getInstance().areaCaptionTitleHeight).TextRectFromCaptionRect(),
												ScoreKeeper.areaTitles[ScoreKeeper.levelTheme],
												GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);
					
					if(PlayerPrefs.GetInt("FullVersionUnlocked",0) == 0)
					{
						GUI.DrawTexture(new Rect(ScreenFitter.getInstance().rpgTipTextX,
						ScreenFitter.getInstance().rpgTipTextY,
						ScreenFitter.getInstance().rpgTipTextWidth,
						ScreenFitter.getInstance().rpgTipTextHeight),
						tabTextureBlack, ScaleMode.StretchToFill, false);
					
						GUI.DrawTexture(new Rect(ScreenFitter.getInstance().rpgTipTextX,
						ScreenFitter.getInstance().rpgTipTextY,
						ScreenFitter.getInstance().rpgTipTextWidth,
						ScreenFitter.getInstance().rpgTipTextHeight).InnerTabRectFromOuter(),
						tabTextureWhite, ScaleMode.StretchToFill, false);
						
						GUI.Label(new Rect(ScreenFitter.getInstance().rpgTipTextX,
						ScreenFitter.getInstance().rpgTipTextY,
						ScreenFitter.getInstance().rpgTipTextWidth,
						ScreenFitter.getInstance().rpgTipTextHeight),
						"Click here to upgrade\nto the full game\nand unlock the\ncity and ocean\nareas!", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
						
						if(GUI.Button(new Rect(ScreenFitter.getInstance().rpgTipTextX,
						ScreenFitter.getInstance().rpgTipTextY,
						ScreenFitter.getInstance().rpgTipTextWidth,
						ScreenFitter.getInstance().rpgTipTextHeight), string.Empty, GUIStyle.none))
						{
							Application.OpenURL("http://www.studio.example");
						}
					}
				}
				
				// The info text is rebuilt every frame from ScoreKeeper.difficultyLevel, which
				// onButtonOrBackPress set from the chosen zone. For example, level 2 gives "Zone
				// 3" and "Enemy Strength: Medium"; levels outside 0 to 4 add no strength line.
				if(_showingMissionDilemma)
				{
					
					string infoText = string.Empty;
				
					infoText = ScoreKeeper.missionTitles[ScoreKeeper.levelTheme] + 
							" Zone " + (ScoreKeeper.difficultyLevel+1) + "\n\n";
				
					switch(ScoreKeeper.difficultyLevel)
					{
						case 0:
							infoText += "Enemy Strength: Lowest\n";
							break;
					
						case 1:
							infoText += "Enemy Strength: Low\n";
							break;
					
						case 2:
							infoText += "Enemy Strength: Medium\n";
							break;
						
						case 3:
							infoText += "Enemy Strength: High\n";
							break;
					
						case 4:
							infoText += "Enemy Strength: Highest\n";
							break;
					
						default:
							break;
					}
					
					infoText += "Your Top Score For This Mission: " + ScoreKeeper.missionHighScores[ScoreKeeper.levelTheme,ScoreKeeper.difficultyLevel] + "\n\n";
				
					infoText += "Loot Found Here:\n" + MissionDataManager.GetLootListForMission(ScoreKeeper.levelTheme, ScoreKeeper.difficultyLevel) + "\n";	
							
					infoText += "Would You Like To Fly This Mission?";
						
				
				
					GUI.DrawTexture(new Rect(ScreenFitter.getInstance().missionDilemmaTitleX,
						ScreenFitter.getInstance().missionDilemmaTitleY,
						ScreenFitter.getInstance().missionDilemmaTitleWidth,
						ScreenFitter.getInstance().missionDilemmaTitleHeight),
						tabTextureBlack, ScaleMode.StretchToFill, true);
				
					GUI.DrawTexture(new Rect(ScreenFitter.getInstance().missionDilemmaTitleX,
						ScreenFitter.getInstance().missionDilemmaTitleY,
						ScreenFitter.getInstance().missionDilemmaTitleWidth,
						ScreenFitter.getInstance().missionDilemmaTitleHeight).InnerTabRectFromOuter(),
						tabTextureWhite, ScaleMode.StretchToFill, true);
				
					GUI.Label(new Rect(ScreenFitter.getInstance().missionDilemmaTitleX,
						ScreenFitter.getInstance().missionDilemmaTitleY,
						ScreenFitter.getInstance().missionDilemmaTitleWidth,
						ScreenFitter.getInstance().missionDilemmaTitleHeight),infoText, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
				
					// The medal is a square one tenth of the panel width, placed at the top-right
					// corner and pulled in by 2% of the width. With a width of 500 it is 50 by 50,
					// positioned 440 right of and 10 below the panel's corner.
					Rect medalPos = new Rect(ScreenFitter.getInstance().missionDilemmaTitleX + (ScreenFitter.getInstance().missionDilemmaTitleWidth * 0.9f),
															ScreenFitter.getInstance().missionDilemmaTitleY,
															ScreenFitter.getInstance().missionDilemmaTitleWidth * 0.1f,
															ScreenFitter.getInstance().missionDilemmaTitleWidth * 0.1f);
					
					medalPos.x -= ScreenFitter.getInstance().missionDilemmaTitleWidth * 0.02f;
					medalPos.y += ScreenFitter.getInstance().missionDilemmaTitleWidth * 0.02f;
				
					// Grade 0 draws the blank medal; any value that is neither 0 nor one of the
					// Grade cases draws no medal.
					switch(grades[ScoreKeeper.difficultyLevel])
					{
						case 0:
							GUI.DrawTexture(medalPos,noMedalTexture, ScaleMode.StretchToFill, true);
							break;
					
						case (int)ScoreKeeper.Grade.E:
							GUI.DrawTexture(medalPos,eMedalTexture, ScaleMode.StretchToFill, true);
							break;
					
						case (int)ScoreKeeper.Grade.D:
							GUI.DrawTexture(medalPos,dMedalTexture, ScaleMode.StretchToFill, true);
							break;
					
						case (int)ScoreKeeper.Grade.C:
							GUI.DrawTexture(medalPos,cMedalTexture, ScaleMode.StretchToFill, true);
							break;
					
						case (int)ScoreKeeper.Grade.B:
							GUI.DrawTexture(medalPos,bMedalTexture, ScaleMode.StretchToFill, true);
							break;
						
						case (int)ScoreKeeper.Grade.A:
							GUI.DrawTexture(medalPos,aMedalTexture, ScaleMode.StretchToFill, true);
							break;
					
						default:
							break;
					}
				}
			
				if(scenes[currentScene] != null)
				{
					if(scenes[currentScene].getCurrentNPC() != null)
					{
						// The bubble is drawn at the animated speechBubbleY and the portrait at
						// the NPC's animated x. The FOR_OUYA path moves the portrait down by 10%
						// of the screen height.
						GUI.DrawTexture(new Rect(ScreenFitter.getInstance().rpgSpeechBubbleShowingX, 
												speechBubbleY, 
												ScreenFitter.getInstance().rpgSpeechBubbleWidth, 
												ScreenFitter.getInstance().rpgSpeechBubbleHeight), speechBubbleTexture, ScaleMode.ScaleToFit, true, 0);
						
						if(npcTexture == null)
						{
							print("NPC texture is null");
						}
						else if (PlatformSettings.FOR_OUYA)
						{
							GUI.DrawTexture(new Rect(scenes[currentScene].getCurrentNPC().x, 
												scenes[currentScene].getCurrentNPC().y + (Screen.height * 0.1f),
												ScreenFitter.getInstance().rpgNPCWidth,
												ScreenFitter.getInstance().rpgNPCHeight), npcTexture, ScaleMode.ScaleToFit, true, 0);
						}
						else
						{
							GUI.DrawTexture(new Rect(scenes[currentScene].getCurrentNPC().x, 
												scenes[currentScene].getCurrentNPC().y,
												ScreenFitter.getInstance().rpgNPCWidth,
												ScreenFitter.getInstance().rpgNPCHeight), npcTexture, ScaleMode.ScaleToFit, true, 0);
						}
					}
				
					float normalButtonMargin = 0.1f;
				
				
					// Each visible button draws a black tab, then an inner tab chosen by its
					// control record against the focused index, then an invisible GUI.Button
					// carrying the caption. A click, or select on the focused index, calls
					// onButtonPress, which ignores it during a slide.
					for(i=0; i<scenes[currentScene].getCurrentButtonSet().buttons.Length; i++)
					{
						if(scenes[currentScene].getCurrentButtonSet().buttons[i].visible)
						{
							GUI.DrawTexture(new Rect(scenes[currentScene].getCurrentButtonSet().buttons[i].x,
												scenes[currentScene].getCurrentButtonSet().buttons[i].y,
												ScreenFitter.getInstance().rpgButtonWidth,
												ScreenFitter.getInstance().rpgButtonHeight),
												tabTextureBlack, ScaleMode.StretchToFill, true, 0);
							
							GUI.DrawTexture(new Rect(scenes[currentScene].getCurrentButtonSet().buttons[i].x,
												scenes[currentScene].getCurrentButtonSet().buttons[i].y,
												ScreenFitter.getInstance().rpgButtonWidth,
												ScreenFitter.getInstance().rpgButtonHeight).InnerTabRectFromOuter(),
												standardButtonControlRecords[i].GetCurrentTexture(currentStandardButton), ScaleMode.StretchToFill, true, 0);

							if(GUI.Button(new Rect(scenes[currentScene].getCurrentButtonSet().buttons[i].x,
												scenes[currentScene].getCurrentButtonSet().buttons[i].y,
												ScreenFitter.getInstance().rpgButtonWidth,
												ScreenFitter.getInstance().rpgButtonHeight), 
									scenes[currentScene].getCurrentButtonSet().buttons[i].caption, GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM]) 
									|| (guiSelect && (i == currentStandardButton)))
							{
								clickSoundPlayer.audio.Play();
								onButtonPress(i);
							}
						
							// On the mission menu, zone buttons 0 to 2 show their medal at the
							// right end and buttons 3 and 4 at the left end, inset by 10% of the
							// button height. For example, a height of 60 gives a 48 by 48 medal
							// set 6 pixels in.
							if(scenes[currentScene].isShowingMissionMenu && (i < 5))
							{
								Rect medalPos;
							
								if(i < 3)
								{
									medalPos = new Rect(scenes[currentScene].getCurrentButtonSet().buttons[i].x,
												scenes[currentScene].getCurrentButtonSet().buttons[i].y,
												ScreenFitter.getInstance().rpgButtonWidth,
												ScreenFitter.getInstance().rpgButtonHeight);

									medalPos.x += ScreenFitter.getInstance().rpgButtonWidth - ScreenFitter.getInstance().rpgButtonHeight;
								}
								else
								{
									medalPos = new Rect(scenes[currentScene].getCurrentButtonSet().buttons[i].x,
												scenes[currentScene].getCurrentButtonSet().buttons[i].y,
												ScreenFitter.getInstance().rpgButtonWidth,
												ScreenFitter.getInstance().rpgButtonHeight);
								}
							
								medalPos.x += ScreenFitter.getInstance().rpgButtonHeight * normalButtonMargin;
								medalPos.y += ScreenFitter.getInstance().rpgButtonHeight * normalButtonMargin;
								medalPos.width = ScreenFitter.getInstance().rpgButtonHeight - (ScreenFitter.getInstance().rpgButtonHeight * normalButtonMargin * 2);
								medalPos.height = medalPos.width;
							
								switch(grades[i])
								{
									case 0:
										GUI.DrawTexture(medalPos,noMedalTexture, ScaleMode.StretchToFill, true);
										break;
								
									case (int)ScoreKeeper.Grade.E:
										GUI.DrawTexture(medalPos,eMedalTexture, ScaleMode.StretchToFill, true);
										break;
								
									case (int)ScoreKeeper.Grade.D:
										GUI.DrawTexture(medalPos,dMedalTexture, ScaleMode.StretchToFill, true);
										break;
								
									case (int)ScoreKeeper.Grade.C:
										GUI.DrawTexture(medalPos,cMedalTexture, ScaleMode.StretchToFill, true);
										break;
								
									case (int)ScoreKeeper.Grade.B:
										GUI.DrawTexture(medalPos,bMedalTexture, ScaleMode.StretchToFill, true);
										break;
									
									case (int)ScoreKeeper.Grade.A:
										GUI.DrawTexture(medalPos,aMedalTexture, ScaleMode.StretchToFill, true);
										break;
								
									default:
										break;
								}

					
							}
						}
					}
				
				
					// The tip box is drawn only while tipText is non-empty; several actions in
					// onButtonsHidden clear it.
					if(tipText != string.Empty)
					{
						GUI.Box(new Rect(ScreenFitter.getInstance().rpgTipTextX,
							ScreenFitter.getInstance().rpgTipTextY,
							ScreenFitter.getInstance().rpgTipTextWidth,
							ScreenFitter.getInstance().rpgTipTextHeight), string.Empty, GlobalStyles.getInstance().nearWhiteBoxStyle);
						
						GUI.Label(new Rect(ScreenFitter.getInstance().rpgTipTextX,
							ScreenFitter.getInstance().rpgTipTextY,
							ScreenFitter.getInstance().rpgTipTextWidth,
							ScreenFitter.getInstance().rpgTipTextHeight), tipText, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
					}
					
					// On FOR_OUYA the typed text is drawn as one label, lowered by 10% of the
					// screen height and 20 pixels larger. Other platforms draw the bubble's own
					// laid-out lines once any text has been typed.
					if(PlatformSettings.FOR_OUYA)
					{
						GUI.Label(new Rect(ScreenFitter.getInstance().rpgSpeechTextX,
							ScreenFitter.getInstance().rpgSpeechTextY + (Screen.height * 0.1f),
							ScreenFitter.getInstance().rpgSpeechTextWidth + 20.0f,
							ScreenFitter.getInstance().rpgSpeechTextHeight + 20.0f), currentSpeechBubbleText, GlobalStyles.getInstance().speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE]);
					}
					else
					{
						if(currentSpeechBubbleText != string.Empty)
						{
							for(i=0; i<scenes[currentScene].getCurrentNPC().currentSpeechBubble.numLines; i++)
							{
								GUI.Label(scenes[currentScene].getCurrentNPC().currentSpeechBubble.lineRects[i], 
										scenes[currentScene].getCurrentNPC().currentSpeechBubble.currentLines[i], GlobalStyles.getInstance().speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE]);
							}
						}
					}
				}
			}
			
			
			
		}

		// Drawn last so that the loading overlay appears above everything drawn earlier in this
		// pass.
		LoadingTransitionManager.OnGUI();
	}
	
	private void transitionOutCurrentScene()
	{
	}
	
	private void transitionInNewScene(int newScene)
	{
	}
	
	/// <summary>
	/// Runs the stored action once the buttons are off-screen. Each call first resets the focus,
	/// the mission-dilemma flag and the tip, and clears the action fields at the end.
	/// </summary>
	private void onButtonsHidden()
	{
		// reset the menu to the default button ...
		ResetToDefaultButton();
		
		_showingMissionDilemma = false;
		
		tipText = string.Empty;
		
		// choose what to do ...
		switch(buttonActionCode)
		{
		case 0: // conversation node change
			scenes[currentScene].getCurrentNPC().switchToConversationNode(buttonActionArg);
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 2: // Leave conversation, go to random conversation node
			print("Leaving conversation");
			tipText = string.Empty;
			scenes[currentScene].leaveConversation();
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 10: // Go to a new NPC
			// The chosen NPC's portrait is loaded before the slide-in starts, and the conversation
			// opens on a random node.
			scenes[currentScene].selectNPC(buttonActionArg);
			setupCurrentNPC();
			scenes[currentScene].getCurrentNPC().switchToRandomConversationNode();
			speechBubbleTransitionState = TRANSITIONING_IN;
			npcTransitionState = TRANSITIONING_IN;
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 1: // Chosen Leave Area
			tipText = string.Empty;
			scenes[currentScene].leaveArea();
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 18: // Show Mission Menu
			tipText = string.Empty;
			// Set after ResetToDefaultButton at the top, so it overrides that choice; case 19
			// likewise puts focus on button 2.
			currentStandardButton = 0;
			scenes[currentScene].showMissionMenu();
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 19: // Do the level dilemma
			tipText = string.Empty;
			currentStandardButton = 2;
			scenes[currentScene].showMissionDilemma();
			_showingMissionDilemma = true;
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 17: // Leave to the global map ...
			// The scene's state is saved before the world map is loaded.
			Save ();
			LoadingTransitionManager.LoadLevel("World Map Scene");
			break;
		
		case 24: // Settings menu
			Save ();
			// lastSceneVisited records which screen the options screen was opened from.
			ScoreKeeper.lastSceneVisited = "rpg scene";
			LoadingTransitionManager.LoadLevel("options scene");
			break;
		
		case 12: // show the leave area to action test ...
		case 22: // show the npcs ...
			scenes[currentScene].enterArea();
			buttonTransitionState = TRANSITIONING_IN;
			break;
		
		case 20:
			// No slide-in is set here; dismissing the quest panel that startQuest shows brings the
			// buttons back.
			startQuest(buttonActionArg);
			Save ();
			QuestLog.Save();
			break;
		
		case 21:
			completeQuest(buttonActionArg);
			break;
		
		case 8: // goto scene new scene
			gotoScene(buttonActionArg);
			break;
		
		case 9: // fade to the action level ...
			
			// A repeated call with code 9 cannot start a second load.
			if(!startedFadeToActionLevel)
			{
				startedFadeToActionLevel = true;
				ScoreKeeper.levelFinishedState = 0;
				// The action level's starting health is copied from the shop settings, and the
				// scene is saved before loading.
				ScoreKeeper.startingHealth = ShopSettings.getInstance().startingHealth;
				Save();
				LoadingTransitionManager.LoadLevel("test scene");
			}
			
			break;
		
		case 13: // fade to the shop
			// The shop is a component added to this object and is given the current background and
			// a reference back to this manager. This manager stays idle, with no navigation,
			// select or background, until LeaveShop destroys the component.
			gameObject.AddComponent<ShopBehaviour>();
			shop = GetComponent<ShopBehaviour>();	
			
			shop.backgroundTexture = backgroundTexture;
			shop.parent = this;
			break;
		
		case 23: // show the inventory screen
			gameObject.AddComponent<InventoryScreenBehaviour>();
			inventoryScreen = GetComponent<InventoryScreenBehaviour>();	
			
			inventoryScreen.backgroundTexture = backgroundTexture;
			inventoryScreen.parent = this;
			break;
		
		case 15:
			// The bubble and portrait were already sent out by onButtonOrBackPress; from here
			// Update times the two job phases.
			doingJob = true;
			scenes[currentScene].getCurrentNPC().registerDoingJobForToday();
			jobCode = scenes[currentScene].getCurrentNPC().jobCode;
			jobPhase = 0;
			jobTimer = 0;
			break;
			
		default:
			break;
			
		}
		
		// Clearing both fields makes any further call before the next press fall through to the
		// default case.
		buttonActionCode = -1;
		buttonActionArg = -1;
	}
	
	/// <summary>
	/// Saving is handed to the current scene.
	/// </summary>
	private void Save()
	{
		scenes[currentScene].save ();
	}
	
	/// <summary>
	/// Plays the start sound, marks the quest as started, shows its panel through
	/// showingQuestStatus and saves the quest log.
	/// </summary>
	private void startQuest(int questIndex)
	{
		questStartPlayer.audio.Play ();
		
		QuestLog.startQuest(questIndex);
		showingQuestStatus = questIndex;
		QuestLog.Save();
	}
	
	/// <summary>
	/// Same sequence as startQuest with the completion sound, and it also saves the inventory.
	/// </summary>
	private void completeQuest(int questIndex)
	{
		questCompletePlayer.audio.Play ();
		
		QuestLog.completeQuest(questIndex);
		showingQuestStatus = questIndex;
		QuestLog.Save();
		Inventory.Save();
	}
	
	/// <summary>
	/// Called back through the parent reference set in onButtonsHidden. After Destroy, Unity makes
	/// the destroyed component compare equal to null, which re-enables input and the background
	/// here, and the menu slides back in.
	/// </summary>
	public void LeaveShop()
	{
		Destroy (shop);
		buttonTransitionState = TRANSITIONING_IN;
	}
	
	/// <summary>
	/// Mirrors LeaveShop for the inventory component.
	/// </summary>
	public void LeaveInventory()
	{
		Destroy (inventoryScreen);
		buttonTransitionState = TRANSITIONING_IN;
	}
	
	private void onButtonPress(int buttonIndex)
	{
		if(buttonTransitionState != NOT_TRANSITIONING) //a press while the buttons slide out keeps the first press's action
		{
			return;
		}
		
		// The action and argument come from whichever button set the scene currently shows.
		buttonActionCode = scenes[currentScene].getCurrentButtonSet().buttons[buttonIndex].actionCode;
		buttonActionArg = scenes[currentScene].getCurrentButtonSet().buttons[buttonIndex].actionArg;
		
		onButtonOrBackPress(buttonIndex);
	}
	
	private void onBackPress()
	{	
		if(buttonTransitionState != NOT_TRANSITIONING)
		{
			return;
		}
		
		// The current set's backCode acts like a press. The code 25 marks a set where back does
		// nothing. buttonActionArg is not touched, so it is still -1 from the last
		// onButtonsHidden.
		buttonActionCode = scenes[currentScene].getCurrentButtonSet().backCode;
		
		if (buttonActionCode != 25)
		{
			onButtonOrBackPress(0);
		}
	}
	
	/// <summary>
	/// Starts hiding the menu and clears the typed line, and for some codes starts extra slides or
	/// rewrites the action. Code 8 sends the background out; 2, 15 and 13 send the bubble and
	/// portrait out, with 13 sending the background too. Code 19 stores the zone, and 16 becomes a
	/// conversation-node change.
	/// </summary>
	private void onButtonOrBackPress(int buttonIndex)
	{

		if(buttonTransitionState == NOT_TRANSITIONING) //only allow button press if we aren't transitioning
		{
			ScoreKeeper.levelFinishedState = 0;
			buttonTransitionState = TRANSITIONING_OUT;
			speechTextTransitionState = NOT_TRANSITIONING;
			currentSpeechBubbleText = string.Empty;
		
			// The zone is stored now so that the dilemma panel can show its details when the
			// buttons return.
			if(buttonActionCode == 19)
			{
				ScoreKeeper.difficultyLevel = buttonActionArg;		
			}
		
			if(buttonActionCode == 8)
			{
				backgroundTransitionState= TRANSITIONING_OUT;
			}
		
		
			if(buttonActionCode == 2)
			{				
				speechBubbleTransitionState = TRANSITIONING_OUT;
				npcTransitionState = TRANSITIONING_OUT;
			}
		
			if(buttonActionCode == 16)
			{
				// Code 16 is turned into code 0 aimed at the NPC's job-available or
				// job-unavailable node, so onButtonsHidden only ever sees a node change.
				if(scenes[currentScene].getCurrentNPC().isJobAvailable())
				{
					//go to the "will do it now" node
					buttonActionCode = 0;
					buttonActionArg = scenes[currentScene].getCurrentNPC().jobAvailableNode;
				}
				else
				{
					//go to the "not right now" node
					buttonActionCode = 0;
					buttonActionArg = scenes[currentScene].getCurrentNPC().jobUnavailableNode;
				}
			}
		
		
			if(buttonActionCode == 15)
			{				
				speechBubbleTransitionState = TRANSITIONING_OUT;
				npcTransitionState = TRANSITIONING_OUT;
			}
		
			if(buttonActionCode == 13)
			{
				backgroundTransitionState= TRANSITIONING_OUT;
				
				speechBubbleTransitionState = TRANSITIONING_OUT;
				npcTransitionState = TRANSITIONING_OUT;
			}
		}
	}
}
