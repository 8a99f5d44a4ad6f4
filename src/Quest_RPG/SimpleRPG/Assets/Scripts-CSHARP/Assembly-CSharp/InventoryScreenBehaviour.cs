/*
 * Shows the player's started quests three to a page, or hands the drawing to the static Inventory,
 * with a Done button that returns to the RPGSceneManager parent. Start loads the tab textures,
 * takes a snapshot of the started quests and builds the 17 MenuButtonRecords that both this screen
 * and Inventory move through. Update polls the menu input and moves currentButton along those
 * records' neighbour fields, copying each move into Inventory. OnGUI then pushes its state into
 * Inventory's static fields every frame before drawing the tabs, the quest rows or the inventory,
 * and Done.
 */
using UnityEngine;
using System.Collections.Generic;

public class InventoryScreenBehaviour : MonoBehaviour{
	/// <summary>
	/// Which tab is up: true draws the quest list here, false lets Inventory.OnGUI draw its page.
	/// </summary>
	private bool showQuests = true;
	private int itemsPerPage = 3;

	/// <summary>
	/// Index into buttons. Record 8 leads to 0 in every direction, so without physical controls
	/// nothing is selected until the first press lands on the quests tab.
	/// </summary>
	public int currentButton = 8;

	/// <summary>
	/// Zero-based; nextPage and previousPage keep it within 0 to totalPages-1.
	/// </summary>
	private int currentPage;
	private int totalPages;

	private List<QuestRecord> startedQuests;

	/// <summary>
	/// Its LeaveInventory is called on Done or back, so it must be set before the screen can be
	/// left.
	/// </summary>
	public RPGSceneManager parent;

	private Texture2D previousButtonTexture;
	private Texture2D nextButtonTexture;
	public Texture2D backgroundTexture;
	private Texture2D tabTextureWhite;
	private Texture2D tabTextureBlack;
	private Texture2D tabTextureYellow;
	private Texture2D tabTextureBlue;
	private Texture2D tabTextureGrey;

	private MenuButtonRecord[] buttons;

	private void Start(){
		previousButtonTexture = Instantiate(Resources.Load("RPGAssets/InventoryPreviousBtn")) as Texture2D;
		nextButtonTexture = Instantiate(Resources.Load("RPGAssets/InventoryNextBtn")) as Texture2D;
		tabTextureWhite = Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		tabTextureBlack = Instantiate(Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		tabTextureYellow = Instantiate(Resources.Load("RPGAssets/YellowTab")) as Texture2D;
		tabTextureGrey = Instantiate(Resources.Load("RPGAssets/GreyTab")) as Texture2D;
		tabTextureBlue = Instantiate(Resources.Load("RPGAssets/BlueTab")) as Texture2D;

		// the quests can't change while this screen is up
		startedQuests = QuestLog.GetStartedQuests();
		currentPage = 0;
		// With 7 quests this is ceil(7/3) = 3 pages. With none it is 0, and the clamp to 1 gives
		// "Page 1 OF 1" and keeps nextPage from setting currentPage to -1.
		totalPages = (int)System.Math.Ceiling((double)startedQuests.Count / itemsPerPage);
		if(totalPages < 1){
			totalPages = 1;
		}

		// the inventory keeps its own page, and no sale dialog is shown from here
		Inventory.ResetGUI();
		Inventory.showingSaleDilemma = false;

		// same layout as the shop: 0 quests tab, 1 inventory tab, 2 previous, 3-5 rows, 6 next, 7 done (9, 10 and 14 are the inventory's sale slots)
		buttons = new MenuButtonRecord[17];

		buttons[0] = new MenuButtonRecord(0, 7, 3, 1, 1, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[1] = new MenuButtonRecord(1, 7, 3, 0, 0, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[2] = new MenuButtonRecord(2, 0, 7, 6, 3, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[3] = new MenuButtonRecord(3, 0, 4, 2, 6, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[4] = new MenuButtonRecord(4, 3, 5, 2, 6, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[5] = new MenuButtonRecord(5, 4, 7, 2, 6, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[6] = new MenuButtonRecord(6, 1, 7, 3, 2, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[7] = new MenuButtonRecord(7, 5, 0, 0, 1, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[8] = new MenuButtonRecord(8, 0, 0, 0, 0, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[9] = new MenuButtonRecord(9, 14, 14, 10, 10, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[10] = new MenuButtonRecord(10, 14, 14, 9, 9, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[11] = new MenuButtonRecord(11, 11, 11, 11, 11, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[12] = new MenuButtonRecord(12, 9, 9, 9, 9, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[13] = new MenuButtonRecord(13, 11, 11, 11, 11, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[14] = new MenuButtonRecord(14, 10, 9, 14, 14, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[15] = new MenuButtonRecord(15, 16, 16, 16, 16, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);
		buttons[16] = new MenuButtonRecord(16, 15, 15, 15, 15, tabTextureBlue, tabTextureWhite, tabTextureYellow, tabTextureGrey);

		// With physical controls the selection starts on the quests tab, highlighted to match
		// showQuests starting true.
		if(MenuInputManager.physicalControlsActive){
			currentButton = 0;
			buttons[0].highlighted = true;
			buttons[1].deHighlighted = true;
			buttons[1].highlighted = false;
			buttons[0].deHighlighted = false;
		} else {
			currentButton = 8;
		}
	}

	private void Update(){
		// The layout is worked out again each frame, so the rects used in OnGUI follow the screen
		// size.
		ScreenFitter.getInstance().updateCalculations();

		// the RPG scene stops polling while this screen is up, so poll here
		MenuInputManager.Update();

		// After following the record, empty quest rows are skipped. With 2 quests on page 0,
		// moving onto 5 (0+2 >= 2) falls to 4, which holds quest 1 and stays. The checks run 5, 4,
		// 3, so one press can fall through every empty row to the quests tab.
		if(MenuInputManager.upPressed){
			currentButton = buttons[currentButton].nextButtonOnUp;
			if(showQuests){
				if(currentButton == 5 && currentPage*itemsPerPage+2>=startedQuests.Count){
					currentButton = 4;
				}
				if(currentButton == 4 && currentPage*itemsPerPage+1>=startedQuests.Count){
					currentButton = 3;
				}
				if(currentButton == 3 && currentPage*itemsPerPage>=startedQuests.Count){
					currentButton = 0;
				}
			} else {
				// On the inventory tab Inventory picks the valid index itself; true marks an up
				// move.
				currentButton = Inventory.CorrectButtonIndex(currentButton, true);
			}

			// Inventory keeps its own copy of the selection, so every move is copied into it.
			Inventory.currentButton = currentButton;
		}

		if(MenuInputManager.downPressed){
			currentButton = buttons[currentButton].nextButtonOnDown;
			if(showQuests){
				// Going down, an empty row sends the selection straight to Done. On page 1 with 4
				// quests, row 3 holds quest 3 (3 < 4), but row 4 gives 4 >= 4 and jumps to 7.
				if(currentButton == 3 && currentPage*itemsPerPage>=startedQuests.Count){
					currentButton = 7;
				}
				if(currentButton == 4 && currentPage*itemsPerPage+1>=startedQuests.Count){
					currentButton = 7;
				}
				if(currentButton == 5 && currentPage*itemsPerPage+2>=startedQuests.Count){
					currentButton = 7;
				}
			} else {
				currentButton = Inventory.CorrectButtonIndex(currentButton, false);
			}

			Inventory.currentButton = currentButton;
		}

		// The left and right flags are handed to Inventory each frame and cleared when not
		// pressed. No empty-row check is made on these moves.
		if(MenuInputManager.leftPressed){
			Inventory.leftPressed = true;
			currentButton = buttons[currentButton].nextButtonOnLeft;
			Inventory.currentButton = currentButton;
		} else {
			Inventory.leftPressed = false;
		}

		if(MenuInputManager.rightPressed){
			Inventory.rightPressed = true;
			currentButton = buttons[currentButton].nextButtonOnRight;
			Inventory.currentButton = currentButton;
		} else {
			Inventory.rightPressed = false;
		}
	}

	private void nextPage(){
		currentPage++;
		// On the last page this leaves the page unchanged.
		if(currentPage >= totalPages){
			currentPage = totalPages-1;
		}
	}

	private void previousPage(){
		currentPage--;
		if(currentPage < 0){
			currentPage = 0;
		}
	}

	// title, state and what the quest still needs from the inventory
	private string getQuestString(int questIndex){
		// questIndex counts within startedQuests, not the quest log.
		QuestRecord quest = startedQuests[questIndex];
		if(quest.completed){
			return quest.title+"\nCOMPLETED";
		}

		string needs = string.Empty;
		for(int i = 0; i < quest.requiredItems.Count; i++){
			// Needs 3 and holds 1 gives "x 2". Items already held in full add nothing, and if all
			// are held the quest shows STARTED alone.
			int missing = quest.requiredItems[i].quantity-Inventory.GetQuantityOfItem(quest.requiredItems[i].description);
			if(missing > 0){
				if(needs != string.Empty){
					needs += ", ";
				}
				needs += quest.requiredItems[i].description+" x "+missing;
			}
		}
		if(needs == string.Empty){
			return quest.title+"\nSTARTED";
		}
		return quest.title+"\nSTARTED - NEEDS "+needs;
	}

	private void drawQuestRow(int row){
		GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[row], tabTextureBlack, ScaleMode.StretchToFill);
		// Records 3 to 5 are the rows, so row 0 uses record 3.
		GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[row]), buttons[row+3].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
		// The caller draws only rows that hold a quest, so this index stays inside startedQuests.
		GUI.Label(ScreenFitter.getInstance().inventoryItemButtonRects[row], getQuestString(currentPage*itemsPerPage+row), GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
	}

	public void OnGUI(){
		// Select and back are read once, so every button drawn this frame sees the same press.
		bool selected = MenuInputManager.selectPressed;
		bool backPressed = MenuInputManager.backPressed;
		// Inventory's statics are shared with the shop, so each frame sets them to quest-log mode
		// with the sale option off before anything is drawn.
		Inventory.fromShop = false;
		Inventory.fromQuestLog = true;
		Inventory.showSaleOption = false;
		Inventory.currentButton = currentButton;
		Inventory.buttons = buttons;
		Inventory.selectPressed = selected;

		if(backgroundTexture != null){
			GUI.DrawTexture(ScreenFitter.getInstance().RPGBGRect, backgroundTexture, ScaleMode.ScaleToFit, true);
		}

		GUI.DrawTexture(ScreenFitter.getInstance().questTitleButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().questTitleButtonRect), buttons[0].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
		GUI.DrawTexture(ScreenFitter.getInstance().inventoryTitleButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryTitleButtonRect), buttons[1].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);

		GUI.Label(ScreenFitter.getInstance().questTitleButtonRect, "Quests", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		GUI.Label(ScreenFitter.getInstance().inventoryTitleButtonRect, "Inventory", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);

		// A tab opens on a click or on select while its index is current.
		if(GUI.Button(ScreenFitter.getInstance().questTitleButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 0)){
			showQuests = true;
		}
		if(GUI.Button(ScreenFitter.getInstance().inventoryTitleButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 1)){
			showQuests = false;
		}

		if(showQuests){
			// The tab highlighting is set every frame to match whichever tab is up.
			buttons[0].highlighted = true;
			buttons[1].deHighlighted = true;
			buttons[1].highlighted = false;
			buttons[0].deHighlighted = false;

			for(int row = 0; row < itemsPerPage; row++){
				if(currentPage*itemsPerPage+row < startedQuests.Count){
					drawQuestRow(row);
				}
			}

			GUI.DrawTexture(ScreenFitter.getInstance().inventoryPreviousPageButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryPreviousPageButtonRect), buttons[2].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			GUI.DrawTexture(ScreenFitter.getInstance().inventoryPreviousPageButtonRect, previousButtonTexture, ScaleMode.ScaleToFit);
			if(GUI.Button(ScreenFitter.getInstance().inventoryPreviousPageButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 2)){
				previousPage();
			}

			GUI.DrawTexture(ScreenFitter.getInstance().inventoryNextPageButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryNextPageButtonRect), buttons[6].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			GUI.DrawTexture(ScreenFitter.getInstance().inventoryNextPageButtonRect, nextButtonTexture, ScaleMode.ScaleToFit);
			if(GUI.Button(ScreenFitter.getInstance().inventoryNextPageButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 6)){
				nextPage();
			}

			// The rect after the three rows holds the page counter; it is not a button.
			GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage], tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage]), tabTextureWhite, ScaleMode.StretchToFill);
			GUI.Label(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage], "Page "+(currentPage+1)+" OF "+totalPages, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		} else {
			buttons[0].highlighted = false;
			buttons[1].deHighlighted = false;
			buttons[1].highlighted = true;
			buttons[0].deHighlighted = true;
			Inventory.OnGUI();
		}

		GUI.DrawTexture(ScreenFitter.getInstance().inventoryDoneButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
		GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryDoneButtonRect), buttons[7].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
		GUI.Label(ScreenFitter.getInstance().inventoryDoneButtonRect, "Done", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		// Back leaves the screen from either tab, the same as pressing Done.
		if(GUI.Button(ScreenFitter.getInstance().inventoryDoneButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 7) || backPressed){
			parent.LeaveInventory();
		}
	}
}
