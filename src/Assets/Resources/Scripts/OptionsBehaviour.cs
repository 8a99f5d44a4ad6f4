/*
 * Runs the options screen as a small state machine with three states: the normal menu, a
 * delete-data confirmation, and a data-deleted notice. Start loads shop settings, textures and a
 * table of navigation records. Update reads MenuInputManager to move the highlighted button and to
 * handle back. OnGUI draws the buttons for the current state and acts on a mouse click or on
 * select over the highlighted button. Deleting data wipes PlayerPrefs, resets the in-memory stores
 * and loads another scene. Leaving normally saves ShopSettings and returns to
 * ScoreKeeper.lastSceneVisited.
 */
using UnityEngine;


public class OptionsBehaviour : MonoBehaviour {
	/// <summary>
	/// Values for guiState. OnGUI draws only the block that matches the current one, and Update
	/// uses it to decide what back does.
	/// </summary>
	private const int SHOW_NORMAL_MENU = 0;
	private const int SHOW_DELETE_DATA_DILEMMA = 1;
	private const int SHOW_DATA_DELETED = 2;

	private int itemsPerPage = 3;
	
	private int currentProspectiveItem = 0;  // This represents the item that would be chosen if player hit select or tapped on it.
	
	private int guiState = SHOW_NORMAL_MENU;
	
	private Texture2D texture2D;
	private GUIStyle guiStyle;
	private GUIStyle bigStyle;
	private Font font;
	private Font bigFont;

	private long lastTime;
	private long totalTimeElapsed;
	
	private int currentPage;
	private int totalPages;
	
	private bool transitioning;
	
	private Texture2D tabTextureWhite;
	private Texture2D tabTextureBlack;
	private Texture2D tabTextureYellow;
	private Texture2D tabTextureBlue;
	private Texture2D tabTextureGrey;
	
	/// <summary>
	/// Navigation records indexed by button number. currentButton is always used as an index here,
	/// so it must stay between 0 and 9.
	/// </summary>
	private MenuButtonRecord[] buttons = new MenuButtonRecord[10];
	private int currentButton;
	
	void Start () {
		// Loaded first so the shop records and money are ready before anything is drawn or saved.
		ShopSettings.getInstance().load ();
		
		tabTextureWhite = Instantiate (Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		tabTextureBlack = Instantiate (Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		tabTextureYellow = Instantiate (Resources.Load("RPGAssets/YellowTab")) as Texture2D;
		tabTextureBlue = Instantiate (Resources.Load("RPGAssets/BlueTab")) as Texture2D;
		tabTextureGrey = Instantiate (Resources.Load("RPGAssets/GreyTab")) as Texture2D;
		
		guiStyle = new GUIStyle();
		guiStyle.normal.textColor = new Color(255.0f,255.0f,255.0f);
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.font = font;
		

		bigStyle = new GUIStyle();
		bigStyle.normal.textColor = new Color(255.0f,255.0f,255.0f);
		bigStyle.alignment = TextAnchor.MiddleCenter;
		bigStyle.font = bigFont;
		
		
		ScoreKeeper.score = 0;
		
		currentPage = 0;
		// Integer division, so any leftover items beyond a full page are not counted as a page.
		totalPages = ShopSettings.TOTAL_SHOP_ITEMS / itemsPerPage;
		transitioning = false;
		
		// Initialize buttons for this scene.
		buttons[0] = new MenuButtonRecord(0, 3, 1, 0, 0, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		// Buttons 0 to 3 form a ring. Button 0 names 3 and 1, and button 3 names 2 and 0, so
		// stepping past either end wraps around.
		buttons[1] = new MenuButtonRecord(1, 0, 2, 1, 1, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[2] = new MenuButtonRecord(2, 1, 3, 2, 2, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[3] = new MenuButtonRecord(3, 2, 0, 3, 3, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		
		// The YES and NO buttons name only each other, so any direction switches between them.
		buttons[4] = new MenuButtonRecord(4, 5, 5, 5, 5, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[5] = new MenuButtonRecord(5, 4, 4, 4, 4, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		
		// The single OK button names only itself, so the highlight stays put.
		buttons[6] = new MenuButtonRecord(6, 6, 6, 6, 6, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		
		buttons[7] = new MenuButtonRecord(7,5,0, 0, 1,tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		
		buttons[8] = new MenuButtonRecord(8, 0, 0, 0, 0,tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		
		buttons[9] = new MenuButtonRecord(9, 14, 14, 10, 10, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		
		// Initial button selection
		if(MenuInputManager.physicalControlsActive) {
			currentButton = 0;
		}else{
			currentButton = 8;
		}
		
		guiState = SHOW_NORMAL_MENU;
		
		
		// Seeds the tick counter so the first Update measures from the end of Start.
		lastTime = System.DateTime.Now.Ticks;
		
		//Begin screen reveal once all precustomization is set up.
		LoadingTransitionManager.Reveal ();
	}
	
	/// <summary>
	/// MenuInputManager.Update must run first so that the pressed flags read below describe this
	/// frame.
	/// </summary>
	void Update () {
		
		
		// Do all RPG input code here.
		MenuInputManager.Update();
		
		// Each pressed property clears itself when read, so each direction moves the highlight at
		// most one step per frame, following the current button's record.
		if(MenuInputManager.upPressed) {
			currentButton =  buttons[currentButton].nextButtonOnUp;
		}
		if(MenuInputManager.downPressed) {
			currentButton =  buttons[currentButton].nextButtonOnDown;
		}
		if(MenuInputManager.leftPressed) {
			currentButton =  buttons[currentButton].nextButtonOnLeft;
		}
		if(MenuInputManager.rightPressed) {
			currentButton =  buttons[currentButton].nextButtonOnRight;
		}
		
		// Back closes the confirmation and returns to the menu, or leaves the screen from the menu
		// after saving. In the data-deleted state it does nothing.
		if(MenuInputManager.backPressed) {
			Debug.Log ("Back pressed");
			switch(guiState) {
				case SHOW_DELETE_DATA_DILEMMA:
					guiState = SHOW_NORMAL_MENU;
					if(MenuInputManager.physicalControlsActive) {
						currentButton =  0;
					}
					break;
				case SHOW_NORMAL_MENU:
						ShopSettings.getInstance().save();
						LoadingTransitionManager.LoadLevel(ScoreKeeper.lastSceneVisited);
					break;					
			}
		}
		

		// Compute elapsed time
		long timeNow = System.DateTime.Now.Ticks;
	
		// DateTime ticks are 100-nanosecond units.
		long timeElapsed = timeNow - lastTime;
		lastTime = timeNow;
	}
	
	
	//Go to the next page of store options.
	void nextPage() {
		// Clamps to the last page, so repeated calls at the end stay there.
		currentPage ++;
		if(currentPage >= totalPages)
			currentPage = totalPages - 1;
	}
	//Go to the previous page of storeoptions.
	void previousPage() {
		// Clamps at zero, so the first page is the lowest.
		currentPage --;
		if(currentPage < 0)
			currentPage = 0;
	}
	
	//Get a string describing an item's status.
	string getItemStatusString(int itemIndex) {
		// The checks run in order: locked wins over everything, and a price is shown only for
		// unlocked items that are not yet purchased.
		if(ShopSettings.getInstance().shopItemRecords[itemIndex].locked)
			return "LOCKED";
		else if(!ShopSettings.getInstance().shopItemRecords[itemIndex].purchased)
			return "$" + ShopSettings.getInstance().shopItemRecords[itemIndex].price.ToString();
		else if(!ShopSettings.getInstance().shopItemRecords[itemIndex].active)
			return "ON";
		else
			return "OFF";
	}
	
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once for each GUI event, and each state block
	/// draws and checks its own buttons.
	/// </summary>
	void OnGUI(){
		
		float buttonMargin = Screen.height * 0.025f; //Sets a 2.5% margin between the sides, the top and the bottom of the window
		float buttonLeft = buttonMargin; // The left edge of the upper left button
		float buttonTop = buttonMargin; // The top edge of the upper left button
		float buttonWidth = Screen.width - (buttonMargin * 2); //The width of the buttons.
		// The screen is split into six equal rows with seven margins. For a height of 800 the
		// margin is 20 and each row is (800 - 140) / 6 = 110.
		float buttonHeight = (Screen.height - buttonMargin * 7) /6; //The height of the buttons	
		// Read once into a local, because the property clears itself. Every button check in this
		// call then sees the same value, and the next call sees false.
		bool selectPressed = MenuInputManager.selectPressed;
	
		
		if(guiState == SHOW_NORMAL_MENU) {
			

			// The first row is skipped, so the four menu buttons fill rows two to five.
			buttonTop += buttonMargin + buttonHeight;
			// A black outer tab is drawn first, then the inner tab texture chosen by the button
			// record for the current highlight.
			GUI.DrawTexture(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight)), buttons[0].GetCurrentTexture(currentButton));
			// Fires on a mouse click, or on select while this button is highlighted.
			if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "DELETE PLAYER DATA", GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM_LARGE])
				|| (currentButton == 0 && selectPressed) 
				) {
				guiState = SHOW_DELETE_DATA_DILEMMA;
				if(MenuInputManager.physicalControlsActive) {
					// A controller or keyboard user lands on NO, so a stray second select does not
					// delete data.
					currentButton = 5;
				}
			}			
			
			
			buttonTop += buttonMargin + buttonHeight;
			GUI.DrawTexture(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight)), buttons[1].GetCurrentTexture(currentButton));
			if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "MUSIC: " + PlayerPrefs.GetString("Music", "ON"), GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM_LARGE])
				|| (currentButton == 1 && selectPressed)) {
				// GetString falls back to "ON" when the key is absent, so music shows as on until
				// it is first turned off.
				if(PlayerPrefs.GetString("Music", "ON") == "ON")
					PlayerPrefs.SetString("Music", "OFF");
				else
					PlayerPrefs.SetString("Music", "ON");
			}			
			
			
			buttonTop += buttonMargin + buttonHeight;
			GUI.DrawTexture(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight)), buttons[2].GetCurrentTexture(currentButton));
			if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "Credits", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])
				|| (currentButton == 2 && selectPressed)) {
				// Loads the credits scene directly, without saving ShopSettings first.
				Application.LoadLevel ("credits scene");
			}			
			
			
			
			buttonTop += buttonMargin + buttonHeight;
			GUI.DrawTexture(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight)), buttons[3].GetCurrentTexture(currentButton));
			if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "BACK", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])
				|| (currentButton == 3 && selectPressed)){
				// Saved before leaving so shop changes made here are kept.
				ShopSettings.getInstance().save();
				LoadingTransitionManager.LoadLevel(ScoreKeeper.lastSceneVisited);
			}			
		}
		else if(guiState == SHOW_DELETE_DATA_DILEMMA) {
			GUI.Label(new Rect(0, 0,Screen.width, Screen.height), 
"ARE YOU SURE YOU WANT TO DELETE ALL PLAYER DATA?\nTHIS INCLUDES THE HI SCORE AND SHOP PURCHASED ITEMS.\nTHE GAME WILL ALSO RESTART.\n\n" +
"IF YOU HAVE PURCHASED THE FULL EDITION OF THE GAME,\nYOU CAN RESTORE IT FOR FREE AFTER DELETING\nBY CLICKING THROUGH TO THE UPGRADE SCREEN AND SELECTING\n\"RESTORE PURCHASE\".",
GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);

			// YES and NO each take half the width minus half a margin. For a 1000 by 800 screen,
			// margin 20 gives width 960, so each button is 470 wide: YES covers x 20 to 490 and NO
			// covers x 510 to 980. Both sit at y 800 - 2 * 130 = 540.
			GUI.DrawTexture(new Rect(buttonMargin, Screen.height - (buttonHeight + buttonMargin) * 2, (buttonWidth - buttonMargin) / 2, buttonHeight), tabTextureBlack, ScaleMode.StretchToFill, false);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonMargin, Screen.height - (buttonHeight + buttonMargin) * 2, (buttonWidth - buttonMargin) / 2, buttonHeight)), buttons[4].GetCurrentTexture(currentButton), ScaleMode.StretchToFill, false);
			if(GUI.Button (new Rect(buttonMargin, Screen.height - (buttonHeight + buttonMargin) * 2, (buttonWidth - buttonMargin ) /2, buttonHeight), "YES", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])
				|| currentButton == 4 && selectPressed) {
				// DeleteAll removes every PlayerPrefs key, including the music setting, and Save
				// writes the change to disk.
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save ();
				// The highlight moves to the OK button only for controller or keyboard users.
				guiState = SHOW_DATA_DELETED;
				if(MenuInputManager.physicalControlsActive) {
					currentButton = 6;
				}
			}
			
			GUI.DrawTexture(new Rect(buttonMargin * 2 + (buttonWidth - buttonMargin)/ 2, Screen.height - (buttonHeight + buttonMargin) * 2, (buttonWidth - buttonMargin ) /2, buttonHeight), tabTextureBlack, ScaleMode.StretchToFill, false);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonMargin * 2 + (buttonWidth - buttonMargin)/ 2, Screen.height - (buttonHeight + buttonMargin) * 2, (buttonWidth - buttonMargin ) /2, buttonHeight)), buttons[5].GetCurrentTexture(currentButton), ScaleMode.StretchToFill, false);
			if(GUI.Button (new Rect(buttonMargin * 2 + (buttonWidth - buttonMargin)/ 2, Screen.height - (buttonHeight + buttonMargin) * 2, (buttonWidth - buttonMargin ) /2, buttonHeight), "NO", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])
				|| currentButton == 5 && selectPressed) {
				guiState = SHOW_NORMAL_MENU;
				if(MenuInputManager.physicalControlsActive) {
						currentButton = 0;
					}
			}
		}
		else if(guiState == SHOW_DATA_DELETED) {
			GUI.Label(new Rect(0, 0,Screen.width, Screen.height), 
"DATA DELETED",
GlobalStyles.getInstance().normalStyles[GlobalStyles.LARGE]);

			GUI.DrawTexture(new Rect(buttonMargin, Screen.height - (buttonHeight + buttonMargin) * 2, buttonWidth, buttonHeight), tabTextureBlack, ScaleMode.StretchToFill, false);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(buttonMargin, Screen.height - (buttonHeight + buttonMargin) * 2, buttonWidth, buttonHeight)), buttons[5].GetCurrentTexture(currentButton), ScaleMode.StretchToFill, false);
			// Forcing the highlight onto the only button here makes any select press act as OK.
			currentButton = 5;
			if(GUI.Button (new Rect(buttonMargin, Screen.height - (buttonHeight + buttonMargin) * 2, buttonWidth, buttonHeight), "OK", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])
				|| currentButton == 5 && selectPressed) {
				PlayerPrefs.DeleteAll();
				PlayerPrefs.Save ();
				// Money is zeroed and the shop is then reloaded from the now-empty PlayerPrefs, so
				// the in-memory shop state matches the wiped storage.
				ShopSettings.getInstance().playerMoney = 0;
				ShopSettings.getInstance().load();
				// The quest log and inventory are static stores, so they are cleared here as well
				// before the scene changes.
				QuestLog.ClearAll();
				Inventory.ClearAll();
				PlayerPrefs.Save();
				Application.LoadLevel("warning scene");	//You have to do this before you start the main game.
			}			
		}
		
		//Draw the goofy transition scene over top
		LoadingTransitionManager.OnGUI ();
	}
	
}
