/*
 * Runs the shop screen as an immediate-mode GUI with two views: a paged list of items to buy, and
 * a sell view handed to the static Inventory class, which it feeds through shared static fields
 * such as currentButton, buttons and selectPressed. Start loads shop data and textures and builds
 * a 17-entry button table. Update turns directional input into moves through that table, skipping
 * empty item slots, and OnGUI draws the screen for guiState and acts on taps or select presses.
 * Buying moves guiState from the normal menu to a yes/no confirmation or an insufficient-funds
 * notice and back, and leaving saves ShopSettings before calling parent.LeaveShop.
 */
using UnityEngine;

public class ShopBehaviour : MonoBehaviour{
	/// <summary>
	/// Values of guiState; OnGUI draws one of three screens depending on which one is set.
	/// </summary>
	private static int SHOW_NORMAL_MENU = 0;
	private static int SHOW_PURCHASE_DILEMMA = 1;
	private static int SHOW_INSUFFICIENT_FUNDS = 2;

	/// <summary>
	/// true shows the buy list and false shows the sell view from Inventory; the two title tabs
	/// switch it.
	/// </summary>
	private bool showBuyItems = true;
	/// <summary>
	/// OnGUI draws exactly three item slots (buttons 3 to 5) and uses
	/// inventoryItemButtonRects[itemsPerPage] for the page readout, so this value and that code
	/// must change together.
	/// </summary>
	private int itemsPerPage = 3;
	/// <summary>
	/// Index into shopItemRecords of the item waiting for a yes/no answer; set by
	/// handleShopItemTap.
	/// </summary>
	private int currentProspectiveItem;

	/// <summary>
	/// Index into buttons of the focused control; OnGUI compares it to fixed indices: 0 and 1 tabs,
	/// 2 previous, 3 to 5 slots, 6 next, 7 Done, 11 OK, 15 YES, 16 NO.
	/// </summary>
	public int currentButton = 8;
	private int guiState;
	private GUIStyle guiStyle;
	private GUIStyle bigStyle;


	private Font font;
	private Font bigFont;
	private SceneFadeManager fadeManager;

	/// <summary>
	/// Ticks of the previous Update, used to measure the time between frames.
	/// </summary>
	private long lastTime;
	private long totalTimeElapsed;

	/// <summary>
	/// Zero-based page of the buy list; slot k shows record currentPage*itemsPerPage+k.
	/// </summary>
	private int currentPage;
	private int totalPages;

	private bool transitioning;

	public RPGSceneManager parent;

	private Texture2D selectedTitleBacking;
	private Texture2D unSelectedTitleBacking;
	private Texture2D doneButtonBacking;
	private Texture2D coinsReadoutBacking;
	private Texture2D previousButtonTexture;
	private Texture2D nextButtonTexture;
	public Texture2D backgroundTexture;
	public Texture2D tabTextureWhite;
	public Texture2D tabTextureBlack;
	public Texture2D tabTextureYellow;
	public Texture2D tabTextureBlue;
	public Texture2D tabTextureGrey;

	/// <summary>
	/// Navigation table indexed by button number; the sell view shares it through
	/// Inventory.buttons.
	/// </summary>
	private MenuButtonRecord[] buttons;

	private MenuButtonRecord[] currentButtons;
	private MenuButtonRecord[] shopButtons;
	private MenuButtonRecord[] inventoryButtons;

	

	private void Start(){
		// Registers this instance with the static Inventory, which the sell view works through.
		Inventory.shop = this;
		// Loads item records and player money; this class saves them again when Done or back is
		// pressed.
		ShopSettings.getInstance().load();
		fadeManager = new SceneFadeManager();
		previousButtonTexture = Instantiate(Resources.Load("RPGAssets/InventoryPreviousBtn")) as Texture2D;
		nextButtonTexture = Instantiate(Resources.Load("RPGAssets/InventoryNextBtn")) as Texture2D;
		selectedTitleBacking = Instantiate(Resources.Load("RPGAssets/InventoryTitleTab")) as Texture2D;
		unSelectedTitleBacking = Instantiate(Resources.Load("RPGAssets/InventoryNonSelTab")) as Texture2D;
		coinsReadoutBacking = Instantiate(Resources.Load("RPGAssets/InventoryCoinTab")) as Texture2D;
		tabTextureWhite = Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		tabTextureBlack = Instantiate(Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		tabTextureYellow = Instantiate(Resources.Load("RPGAssets/YellowTab")) as Texture2D;
		tabTextureGrey = Instantiate(Resources.Load("RPGAssets/GreyTab")) as Texture2D;
		tabTextureBlue = Instantiate(Resources.Load("RPGAssets/BlueTab")) as Texture2D;
		

		guiStyle = new GUIStyle();
		guiStyle.normal.textColor = new Color(1.0f*255.0f, 1.0f*255.0f, 1.0f*255.0f);
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.font = font;
		bigStyle = new GUIStyle();
		bigStyle.normal.textColor = new Color(1.0f*255.0f, 1.0f*255.0f, 1.0f*255.0f);
		bigStyle.alignment = TextAnchor.MiddleCenter;
		bigStyle.font = bigFont;
		

		// Resets the shared score whenever the shop starts.
		ScoreKeeper.score = 0;
		currentPage = 0;
		// Rounds up so a partial page still counts: 7 items at 3 per page gives ceil(2.33) = 3
		// pages.
		totalPages = (int)System.Math.Ceiling((double)ShopSettings.TOTAL_SHOP_ITEMS / itemsPerPage);
		transitioning = false;

		// Update moves focus by reading each entry's nextButtonOnUp/Down/Left/Right. Indices 8 to
		// 10 and 12 to 14 are not drawn in this class, yet 8, 9 and 13 are used as focus targets
		// when physical controls are off.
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

		// With physical controls, focus starts on the Buy tab and that tab is marked highlighted.
		// Otherwise focus goes to 8, which matches none of the controls OnGUI draws.
		if(MenuInputManager.physicalControlsActive){
			currentButton = 0;
			
			if(MenuInputManager.physicalControlsActive){
				buttons[0].highlighted = true;
				buttons[1].deHighlighted = true;
				buttons[1].highlighted = false;
				buttons[0].deHighlighted = false;
			}
		} else {
			currentButton = 8;
		}

		

		
		// Starts on the normal menu and seeds lastTime, so the first Update measures from this
		// point.
		guiState = SHOW_NORMAL_MENU;
		lastTime = System.DateTime.Now.Ticks;
	}
	
	private void Update(){
		// Refreshes the layout rects each frame, before OnGUI reads them.
		ScreenFitter.getInstance().updateCalculations();

		// DateTime ticks are 100-nanosecond units, so timeDifference is the time since the
		// previous Update in those units.
		long currentTime = System.DateTime.Now.Ticks;
		long timeDifference = currentTime-lastTime;
		lastTime = currentTime;

		

		// Polls input once per frame; the pressed flags read below come from this call.
		MenuInputManager.Update();

		if(MenuInputManager.upPressed){
		// Follows the table, then in the buy view steps past slots with no record. With 7 records
		// on page 2 (first index 6), landing on 5 drops to 4 because index 8 is missing, then to 3
		// because index 7 is missing, and stops there since index 6 exists. An empty first slot
		// sends focus to the Buy tab.
		currentButton = buttons[currentButton].nextButtonOnUp;
		if(showBuyItems){
			if(currentButton == 5 && currentPage*itemsPerPage+2>=ShopSettings.getInstance().shopItemRecords.Length){
				currentButton = 4;
			}
			if(currentButton == 4 && currentPage*itemsPerPage+1>=ShopSettings.getInstance().shopItemRecords.Length){
				currentButton = 3;
			}
			if(currentButton == 3 && currentPage*itemsPerPage>=ShopSettings.getInstance().shopItemRecords.Length){
				currentButton = 0;
			}
		} else {
			// The sell view corrects the index by Inventory's own rules; true marks an upward
			// move.
			currentButton = Inventory.CorrectButtonIndex(currentButton, true);
		}

		

		// Keeps Inventory's copy of the focus in step for its drawing and selection.
		Inventory.currentButton = currentButton;
		
		}
		
		if(MenuInputManager.downPressed){
		currentButton = buttons[currentButton].nextButtonOnDown;
		if(showBuyItems){
			// Going down, any empty slot sends focus straight to Done (7) instead of stepping
			// back.
			if(currentButton == 3 && currentPage*itemsPerPage>=ShopSettings.getInstance().shopItemRecords.Length){
				currentButton = 7;
			}
			if(currentButton == 4 && currentPage*itemsPerPage+1>=ShopSettings.getInstance().shopItemRecords.Length){
				currentButton = 7;
			}
			if(currentButton == 5 && currentPage*itemsPerPage+2>=ShopSettings.getInstance().shopItemRecords.Length){
				currentButton = 7;
			}
		} else {
			currentButton = Inventory.CorrectButtonIndex(currentButton, false);
		}
		

		Inventory.currentButton = currentButton;
		
		}
		
		if(MenuInputManager.leftPressed){
			// Left and right flags are set or cleared every frame, so Inventory sees only the
			// current frame's press.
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

	/// <summary>
	/// Clamps at the last page, so pressing next on the final page leaves it unchanged.
	/// </summary>
	private void nextPage(){
		currentPage++;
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

	/// <summary>
	/// Order matters. A locked item ignores the tap, an owned one toggles active at no cost, and an
	/// unaffordable one shows the funds notice. Only then is a purchase offered, with focus on YES.
	/// A price equal to the money passes, since the check is strictly greater.
	/// </summary>
	private void handleShopItemTap(int tappedIndex){
		if(ShopSettings.getInstance().shopItemRecords[tappedIndex].locked){
			return;
		}

		if(ShopSettings.getInstance().shopItemRecords[tappedIndex].purchased){
			ShopSettings.getInstance().shopItemRecords[tappedIndex].active = ! ShopSettings.getInstance().shopItemRecords[tappedIndex].active;
			return;
		}

		if(ShopSettings.getInstance().shopItemRecords[tappedIndex].price > ShopSettings.getInstance().playerMoney){
			guiState = SHOW_INSUFFICIENT_FUNDS;
			if(MenuInputManager.physicalControlsActive){
				// Focus goes to OK (11) with physical controls; otherwise it goes to 13.
				currentButton = 11;
				
				
			} else {
				currentButton = 13;
			}
			return;
		}

		currentProspectiveItem = tappedIndex;
		guiState = SHOW_PURCHASE_DILEMMA;
		currentButton = 15;
	}

	/// <summary>
	/// Marks the item owned and active, deducts its price, and clears locked on the record whose
	/// index is stored in unlockOnPurchase. For example, buying item 2 with unlockOnPurchase 3
	/// makes item 3 available.
	/// </summary>
	private void handlePurchaseDilemmaYes(){
		ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].purchased = true;
		ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].active = true;
		ShopSettings.getInstance().playerMoney -= ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].price;
		ShopSettings.getInstance().shopItemRecords[ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].unlockOnPurchase].locked = false;
		guiState = SHOW_NORMAL_MENU;
		// Focus returns to the Buy tab with physical controls, else to 9; the No and OK handlers
		// end the same way.
		if(MenuInputManager.physicalControlsActive){
			currentButton = 0;
			
			
		} else {
			currentButton = 9;
		}
	}

	private void handlePurchaseDilemmaNo(){
		guiState = SHOW_NORMAL_MENU;
		if(MenuInputManager.physicalControlsActive){
			currentButton = 0;
		} else {
			currentButton = 9;
		}
	}

	private void handlePurchaseDeniedOK(){
		guiState = SHOW_NORMAL_MENU;
		if(MenuInputManager.physicalControlsActive){
			currentButton = 0;
		} else {
			currentButton = 9;
		}
	}

	/// <summary>
	/// Checks in priority order: locked first, then the price for unbought items (e.g. "150
	/// CREDITS"), then ON or OFF by active.
	/// </summary>
	private string getItemStatusString(int itemIndex){
		if(ShopSettings.getInstance().shopItemRecords[itemIndex].locked){
			return "LOCKED";
		}
		if(!ShopSettings.getInstance().shopItemRecords[itemIndex].purchased){
			return ShopSettings.getInstance().shopItemRecords[itemIndex].price+" CREDITS";
		}
		if(ShopSettings.getInstance().shopItemRecords[itemIndex].active){
			return "ON";
		}
		return "OFF";
	}
	
	/// <summary>
	/// Unity can call OnGUI several times per frame, once per GUI event; each pass republishes the
	/// shop's state to Inventory before drawing.
	/// </summary>
	public void OnGUI(){
		bool selected = MenuInputManager.selectPressed;
		bool backPressed = MenuInputManager.backPressed;
		// These statics tell the shared Inventory GUI that it is running inside the shop, and give
		// it the current focus, table and select state.
		Inventory.fromShop = true;
		Inventory.fromQuestLog = false;
		Inventory.currentButton = currentButton;
		Inventory.buttons = buttons;
		Inventory.selectPressed = selected;
		// Dialog layout comes from screen height. At 720 px: margin = 720*0.666667*0.025 = 12,
		// width = 960-24 = 936, height = (480-84)/6 = 66.
		float margin = Screen.height*0.666667f*0.025f;
		float x = margin;
		float width = Screen.height*16.0f/12.0f-margin*2.0f;
		float height = (Screen.height*0.666667f-margin*7.0f)/6.0f;

		// Drawn first so every other control is painted over the background.
		if(backgroundTexture != null){
			GUI.DrawTexture(ScreenFitter.getInstance().RPGBGRect, backgroundTexture, ScaleMode.ScaleToFit, true);
		}
		if(guiState == SHOW_NORMAL_MENU){
			GUI.DrawTexture(ScreenFitter.getInstance().questTitleButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
			// Each control is an outer black tab, then an inner tab whose texture
			// GetCurrentTexture picks from the focus, then text or an invisible button over the
			// same rect.
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().questTitleButtonRect), buttons[0].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			GUI.DrawTexture(ScreenFitter.getInstance().inventoryTitleButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryTitleButtonRect), buttons[1].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			

			GUI.Label(ScreenFitter.getInstance().questTitleButtonRect, "Buy Items", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			GUI.Label(ScreenFitter.getInstance().inventoryTitleButtonRect, "Sell Items", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);

			// A control fires on a click or on select while it has focus, so mouse, touch and pad
			// share one path.
			if(GUI.Button(ScreenFitter.getInstance().questTitleButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 0)){
				showBuyItems = true;
			}
			if(GUI.Button(ScreenFitter.getInstance().inventoryTitleButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 1)){
				showBuyItems = false;
			}

			// The tab highlight flags are rewritten on every pass to match the active view.
			if(showBuyItems){
				buttons[0].highlighted = true;
				buttons[1].deHighlighted = true;
				buttons[1].highlighted = false;
				buttons[0].deHighlighted = false;
				
				// Each slot is drawn only when its record exists, which matches the slot skipping
				// in Update.
				if(currentPage*itemsPerPage < ShopSettings.getInstance().shopItemRecords.Length){
					GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[0], tabTextureBlack, ScaleMode.StretchToFill);
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[0]), buttons[3].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
				
					if(GUI.Button(ScreenFitter.getInstance().inventoryItemButtonRects[0], ShopSettings.getInstance().shopItemRecords[currentPage*itemsPerPage].title+"\n"+getItemStatusString(currentPage*itemsPerPage), GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM]) || (selected && currentButton == 3)){
						handleShopItemTap(currentPage*itemsPerPage);
					}
				}

				if(currentPage*itemsPerPage+1 < ShopSettings.getInstance().shopItemRecords.Length){
					GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[1], tabTextureBlack, ScaleMode.StretchToFill);
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[1]), buttons[4].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			
					if(GUI.Button(ScreenFitter.getInstance().inventoryItemButtonRects[1], ShopSettings.getInstance().shopItemRecords[currentPage*itemsPerPage+1].title+"\n"+getItemStatusString(currentPage*itemsPerPage+1), GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM]) || (selected && currentButton == 4)){
						handleShopItemTap(currentPage*itemsPerPage+1);
					}
				}

				if(currentPage*itemsPerPage+2 < ShopSettings.getInstance().shopItemRecords.Length){
					GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[2], tabTextureBlack, ScaleMode.StretchToFill);
					GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[2]), buttons[5].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			
					if(GUI.Button(ScreenFitter.getInstance().inventoryItemButtonRects[2], ShopSettings.getInstance().shopItemRecords[currentPage*itemsPerPage+2].title+"\n"+getItemStatusString(currentPage*itemsPerPage+2), GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM]) || (selected && currentButton == 5)){
						handleShopItemTap(currentPage*itemsPerPage+2);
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
			
				// The rect after the three slots holds the page readout, e.g. "Page 2 OF 3".
				GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage], tabTextureBlack, ScaleMode.StretchToFill);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage]), tabTextureWhite, ScaleMode.StretchToFill);
				GUI.Label(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage], "Page "+(currentPage+1)+" OF "+totalPages, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			} else {
				buttons[0].highlighted = false;
				buttons[1].deHighlighted = false;
				buttons[1].highlighted = true;
				buttons[0].deHighlighted = true;
				// Sell view: Inventory draws its list with sale controls and handles its own
				// input.
				Inventory.showSaleOption = true;
				Inventory.OnGUI();
			}

			GUI.DrawTexture(ScreenFitter.getInstance().inventoryDoneButtonRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryDoneButtonRect), buttons[7].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			GUI.Label(ScreenFitter.getInstance().inventoryDoneButtonRect, "Done", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			// Done, select on 7, or back saves ShopSettings before leaving, so changes are written
			// before the shop closes.
			if(GUI.Button(ScreenFitter.getInstance().inventoryDoneButtonRect, string.Empty, GUIStyle.none) || (selected && currentButton == 7) || backPressed){
				ShopSettings.getInstance().save();
				parent.LeaveShop();
			}

			GUI.DrawTexture(ScreenFitter.getInstance().inventoryCoinsReadoutRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryCoinsReadoutRect), tabTextureWhite, ScaleMode.StretchToFill);
			GUI.Label(ScreenFitter.getInstance().inventoryCoinsReadoutRect, "Credits: "+ShopSettings.getInstance().playerMoney, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		
		} else if(guiState == SHOW_PURCHASE_DILEMMA){
			GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaRect), tabTextureWhite, ScaleMode.StretchToFill);
			// When PlatformSettings.FOR_OUYA is set, the text block is moved down by a tenth of
			// the screen height.
			if(PlatformSettings.FOR_OUYA){
				GUI.Label(new Rect(0, Screen.height*0.1f, Screen.width, Screen.height*0.66667f), ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].title+"\n\n"+ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].description+"\n\nDO YOU WANT TO PURCHASE\n"+ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].title+"\nFOR "+ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].price+" CREDITS?", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			} else {
				GUI.Label(new Rect(0, 0, Screen.width, Screen.height*0.66667f), ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].title+"\n\n"+ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].description+"\n\nDO YOU WANT TO PURCHASE\n"+ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].title+"\nFOR "+ShopSettings.getInstance().shopItemRecords[currentProspectiveItem].price+" CREDITS?", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			}
			
			// YES takes half of width less a margin. With the 720 px figures it is (936-12)/2 =
			// 462 wide at y = 480-(66+12) = 402.
			GUI.DrawTexture(new Rect(x+ScreenFitter.getInstance().borderWidth, Screen.height*0.66667f-(height+margin), (width-margin)/2.0f, height), tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(x+ScreenFitter.getInstance().borderWidth, Screen.height*0.66667f-(height+margin), (width-margin)/2.0f, height)), buttons[15].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			if(GUI.Button(new Rect(x+ScreenFitter.getInstance().borderWidth, Screen.height*0.66667f-(height+margin), (width-margin)/2.0f, height), "YES", GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM_LARGE]) || (selected && currentButton == 15)){
				handlePurchaseDilemmaYes();
			}
			// NO is offset by (width+margin)/2 = 474, leaving a 12 px gap after YES.
			GUI.DrawTexture(new Rect(x+ScreenFitter.getInstance().borderWidth+(width+margin)/2.0f, Screen.height*0.66667f-(height+margin), (width-margin)/2.0f, height), tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(x+ScreenFitter.getInstance().borderWidth+(width+margin)/2.0f, Screen.height*0.66667f-(height+margin), (width-margin)/2.0f, height)), buttons[16].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			// Back counts as No here, closing the dialog without buying.
			if(GUI.Button(new Rect(x+ScreenFitter.getInstance().borderWidth+(width+margin)/2.0f, Screen.height*0.66667f-(height+margin), (width-margin)/2.0f, height), "NO", GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM_LARGE]) || (selected && currentButton == 16) || backPressed){
				handlePurchaseDilemmaNo();
			}
		} else if(guiState == SHOW_INSUFFICIENT_FUNDS){
			GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaRect, tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaRect), tabTextureWhite, ScaleMode.StretchToFill);
			if(PlatformSettings.FOR_OUYA){
				GUI.Label(new Rect(0, Screen.height*0.1f, Screen.width, Screen.height*0.66667f), "SORRY, YOU DON'T HAVE\nENOUGH MONEY FOR THIS", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			} else {
				GUI.Label(new Rect(0, 0, Screen.width, Screen.height*0.66667f), "SORRY, YOU DON'T HAVE\nENOUGH MONEY FOR THIS", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
			}
			
			// The single OK button spans the full width; only a click, or select on 11, dismisses
			// this notice.
			GUI.DrawTexture(new Rect(x+ScreenFitter.getInstance().borderWidth, Screen.height*0.66667f-(height+margin), width, height), tabTextureBlack, ScaleMode.StretchToFill);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(new Rect(x+ScreenFitter.getInstance().borderWidth, Screen.height*0.66667f-(height+margin), width, height)), buttons[11].GetCurrentTexture(currentButton), ScaleMode.StretchToFill);
			if(GUI.Button(new Rect(x+ScreenFitter.getInstance().borderWidth, Screen.height*0.66667f-(height+margin), width, height), "OK", GlobalStyles.getInstance().buttonStyles[GlobalStyles.MEDIUM_LARGE]) || (selected && currentButton == 11)){
				handlePurchaseDeniedOK();
			}
		
		}

		// The fade veil is drawn last so it covers everything while its alpha is above zero.
		if(fadeManager != null && fadeManager.veilAlpha > 0.0f){
			GUI.Label(new Rect(0.0f, 0.0f, Screen.width, Screen.height), string.Empty, fadeManager.veilStyle);
		}
	}
}
