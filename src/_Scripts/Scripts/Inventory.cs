/*
 * Keeps the player's item stacks in static lists and draws them as a paged immediate-mode GUI
 * list, three per page. When the sale option is on, the player can sell a stack for money. Init
 * must run first, because every other member reads the lists or textures it creates. Each OnGUI
 * pass draws either the paged list or, while showingSaleDilemma is set, a quantity picker for one
 * stack; choosing an item slot switches to that picker. AddItem merges by description, and pending
 * items join the main list only through AddPendingItemsToTotal. Save and Load keep the list in
 * PlayerPrefs under indexed keys.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory {

	/// <summary>
	/// Main stacks in display order: list order sets which page and slot each item lands on.
	/// </summary>
	public static List<InventoryItem> items;
	/// <summary>
	/// Items gathered apart from the main list until AddPendingItemsToTotal merges them in.
	/// </summary>
	public static List<InventoryItem> pendingItems;

	/// <summary>
	/// Zero-based page index; the page shows items from currentPage*itemsPerPage up to three
	/// further. ResetGUI sets it to 0 and a sale clamps it.
	/// </summary>
	static int currentPage = 0;
	/// <summary>
	/// Matches button indices 3 to 5 and the first three inventoryItemButtonRects; the rect at
	/// index itemsPerPage holds the page label.
	/// </summary>
	static int itemsPerPage = 3;
	
	/// <summary>
	/// Lets item slots open the sale picker; without it the slots are drawn but react to nothing.
	/// </summary>
	public static bool showSaleOption = false;
	public static bool showingSaleDilemma = false;
	
	static Texture2D itemTabTexture;
	static Texture2D tabTextureWhite;
	static Texture2D tabTextureBlack;
	static Texture2D tabTextureBlue;
	static Texture2D previousButtonTexture;
	static Texture2D nextButtonTexture;
	
	/// <summary>
	/// Index into items of the stack being sold, and how many of it; the arrows keep the quantity
	/// between 1 and that stack's quantity.
	/// </summary>
	static int currentSellingItem = 0;
	static int currentSellingQuantity = 1;
	
	static GameObject clickSoundPlayer;
	
	public static bool fromShop = false;
	public static bool fromQuestLog = false;
	
	// For controls.
	public static MenuButtonRecord[] buttons;
	/// <summary>
	/// Focused button for physical controls: 2 previous page, 3 to 5 item slots, 6 next page, 9
	/// sell, 10 don't sell, 14 quantity arrows.
	/// </summary>
	public static int currentButton = 0;
	/// <summary>
	/// Set outside this class; OnGUI clears leftPressed and rightPressed when it uses them, but not
	/// selectPressed.
	/// </summary>
	public static bool leftPressed = false, rightPressed = false, selectPressed = false;
	
	// references 
	public static ShopBehaviour shop;

	/// <summary>
	/// Creates both lists and loads instantiated copies of the tab and arrow textures, plus a click
	/// sound object kept across scene loads.
	/// </summary>
	public static void Init() {
		
		items = new List<InventoryItem>();
		pendingItems = new List<InventoryItem>();
		
		tabTextureWhite = Object.Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		tabTextureBlack = Object.Instantiate(Resources.Load("RPGAssets/BlackTab")) as Texture2D;
		tabTextureBlue = Object.Instantiate(Resources.Load("RPGAssets/BlueTab")) as Texture2D;
		
		previousButtonTexture = Object.Instantiate(Resources.Load("RPGAssets/InventoryPreviousBtn")) as Texture2D;
		nextButtonTexture = Object.Instantiate(Resources.Load("RPGAssets/InventoryNextBtn")) as Texture2D;
		
		clickSoundPlayer = Object.Instantiate(Resources.Load("ClickSoundPlayer")) as GameObject;
		Object.DontDestroyOnLoad(clickSoundPlayer);
	}
	
	public static void ResetGUI () {
		
		currentPage = 0;
		
	}
	
	/// <summary>
	/// Slot n of 3 to 5 shows item n-3+currentPage*3, and empty slots are skipped. Going up steps
	/// to the slot above, and from slot 3 to button 0; going down jumps to 7. Example: page 0, one
	/// item, 5 going up: 5 and 4 are empty, so 3 is returned. Indices outside 3 to 5 come back
	/// unchanged.
	/// </summary>
	public static int CorrectButtonIndex (int suggestedIndex, bool goingUp) {// Returns a viable index to go up or down with.
		
		while (suggestedIndex >= 3 && suggestedIndex <= 5 && suggestedIndex - 3 + currentPage * itemsPerPage >= items.Count) {
			if (goingUp) {
				if (suggestedIndex == 3)
					suggestedIndex = 0;
				else
					suggestedIndex --;
			}
			else {
				suggestedIndex = 7;
			}
		}
		
		return suggestedIndex;
	}
	
	public static void ClearAll () {
		items.Clear();
	}
	
	public static void OnGUI () {
		
		// While the picker is open, the list and page buttons are not drawn, so they cannot be
		// clicked.
		if (showingSaleDilemma) {
			
			GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaRect, tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaRect), tabTextureWhite);
			
			// GetCanSell reads tables that InventoryDictionary.initItemValues builds, so that must
			// have run first.
			if (InventoryDictionary.GetCanSell(items[currentSellingItem].description)) {
				
				GUI.Label(
                    ScreenFitter.getInstance().inventorySaleDilemmaTitleRect,
					"Sell how many "+items[currentSellingItem].description+"?",
					GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]
				);
				
				// Example: value 90 and quantity 3 show "3 for 270".
				GUI.Label(
                    ScreenFitter.getInstance().inventorySaleDilemmaQuantityRect,
					currentSellingQuantity.ToString()+" for "+
					(items[currentSellingItem].value * currentSellingQuantity).ToString(),
					GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]
				);
				
				GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaPreviousRect, tabTextureBlack);
				// Both arrows share button 14: focus highlights both, and left or right on that
				// focus steps the quantity.
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaPreviousRect), buttons[14].GetCurrentTexture(currentButton));
                GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaPreviousRect, previousButtonTexture, ScaleMode.ScaleToFit);
				if (GUI.Button(ScreenFitter.getInstance().inventorySaleDilemmaPreviousRect, string.Empty, GUIStyle.none) || (currentButton == 14 && leftPressed)) {
					// The press is consumed so it steps the count once, not on every GUI pass.
					leftPressed = false;
					clickSoundPlayer.audio.Play();
					if (currentSellingQuantity > 1)
						currentSellingQuantity --;
				}
				
				GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaNextRect, tabTextureBlack);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaNextRect), buttons[14].GetCurrentTexture(currentButton));
                GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaNextRect, nextButtonTexture, ScaleMode.ScaleToFit);
				if (GUI.Button(ScreenFitter.getInstance().inventorySaleDilemmaNextRect, string.Empty, GUIStyle.none) || (currentButton == 14 && rightPressed)) {
					rightPressed = false;
					clickSoundPlayer.audio.Play();
					if (currentSellingQuantity < items[currentSellingItem].quantity)
						currentSellingQuantity ++;
				}
				
				GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaYesRect, tabTextureBlack);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaYesRect), buttons[9].GetCurrentTexture(currentButton));
                GUI.Label(ScreenFitter.getInstance().inventorySaleDilemmaYesRect, "Sell", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
				if (GUI.Button(ScreenFitter.getInstance().inventorySaleDilemmaYesRect, string.Empty, GUIStyle.none) || (selectPressed && currentButton == 9)) {
					
					clickSoundPlayer.audio.Play();
					
					// Money is credited before RemoveItem, because selling the last units drops
					// the stack and currentSellingItem would then point at another stack or past
					// the end.
					ShopSettings.getInstance().playerMoney += items[currentSellingItem].value * currentSellingQuantity;
					RemoveItem(items[currentSellingItem].description, currentSellingQuantity);
					// A full sale can remove a page. Example: with 4 items on page 1, selling the
					// fourth leaves 3 items and 1 page, so the page becomes 0.
					if (currentPage > 0 && currentPage >= totalPages)
						currentPage = totalPages - 1;
					
					showingSaleDilemma = false;
					
					// Focus moves to button 0 here and in the shop, so it does not stay on a
					// button of the closed picker.
					if (MenuInputManager.physicalControlsActive) {
						currentButton = 0;
						shop.currentButton = 0;
					}
					
					// Inventory and money are saved together right after the sale.
					Save();
					ShopSettings.getInstance().save();
				
				}
				
				GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaNoRect, tabTextureBlack);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaNoRect), buttons[10].GetCurrentTexture(currentButton));
                GUI.Label(ScreenFitter.getInstance().inventorySaleDilemmaNoRect, "Don't Sell", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
				if (GUI.Button(ScreenFitter.getInstance().inventorySaleDilemmaNoRect, string.Empty, GUIStyle.none) || (selectPressed && currentButton == 10)) {
					if (MenuInputManager.physicalControlsActive) {
						currentButton = 0;
						shop.currentButton = 0;
					}
					clickSoundPlayer.audio.Play();
					showingSaleDilemma = false;
				}
				
			}
			else {
				
				GUI.Label(
                    ScreenFitter.getInstance().inventorySaleDilemmaQuantityRect,
					"This item cannot be sold.",
					GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]
				);
				
				GUI.DrawTexture(ScreenFitter.getInstance().inventorySaleDilemmaOKRect, tabTextureBlack);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventorySaleDilemmaOKRect), (MenuInputManager.physicalControlsActive)?tabTextureBlue:tabTextureWhite);
                GUI.Label(ScreenFitter.getInstance().inventorySaleDilemmaOKRect, "OK", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
				// Any select press closes this notice, whichever button has focus.
				if (GUI.Button(ScreenFitter.getInstance().inventorySaleDilemmaOKRect, string.Empty, GUIStyle.none) || selectPressed) {
					if (MenuInputManager.physicalControlsActive) {
						currentButton = 0;
						shop.currentButton = 0;
					}
					clickSoundPlayer.audio.Play();
					showingSaleDilemma = false;
				}
			}
			
		}
		else {
			
			///PREVIOUS BUTTON
			GUI.DrawTexture(ScreenFitter.getInstance().inventoryPreviousPageButtonRect, tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryPreviousPageButtonRect), buttons[2].GetCurrentTexture(currentButton));
            GUI.DrawTexture(ScreenFitter.getInstance().inventoryPreviousPageButtonRect, previousButtonTexture);
			if (GUI.Button(ScreenFitter.getInstance().inventoryPreviousPageButtonRect, string.Empty, GUIStyle.none) || (selectPressed && currentButton == 2)) {
				clickSoundPlayer.audio.Play();
                OnPreviousPageClick();
			}
			
			///NEXT BUTTON
			GUI.DrawTexture(ScreenFitter.getInstance().inventoryNextPageButtonRect, tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryNextPageButtonRect), buttons[6].GetCurrentTexture(currentButton));
            GUI.DrawTexture(ScreenFitter.getInstance().inventoryNextPageButtonRect, nextButtonTexture);
			if (GUI.Button(ScreenFitter.getInstance().inventoryNextPageButtonRect, string.Empty, GUIStyle.none) || (selectPressed && currentButton == 6)) {
				clickSoundPlayer.audio.Play();
                OnNextPageClick();
			}
			
            // i is the global item index; i - currentPage*itemsPerPage is the slot 0 to 2, and
            // slot+3 is its button index.
            for (int i = currentPage * itemsPerPage; i < (currentPage * itemsPerPage + itemsPerPage); i++) {
                
                if (i >= items.Count)//Totally makes the rest of the buttons totally nonexistant.
                    break;
                
                GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[i - (currentPage * itemsPerPage)], tabTextureBlack);
				GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[i - (currentPage * itemsPerPage)]), buttons[i - currentPage * itemsPerPage + 3].GetCurrentTexture(currentButton));
                GUI.Label(ScreenFitter.getInstance().inventoryItemButtonRects[i - (currentPage * itemsPerPage)], items[i].description + " x " + items[i].quantity, GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
                if (showSaleOption) {
                    // Opens the picker at quantity 1, drops any pending left or right press so it
                    // cannot change the count at once, and moves focus to button 14.
                    if (GUI.Button(ScreenFitter.getInstance().inventoryItemButtonRects[i - (currentPage * itemsPerPage)], string.Empty, GUIStyle.none) || (selectPressed && currentButton == i - currentPage * itemsPerPage + 3 && !showingSaleDilemma)) {
						leftPressed = false;
						rightPressed = false;
						if (MenuInputManager.physicalControlsActive) {
							currentButton = 14;
							shop.currentButton = 14;
						}
						clickSoundPlayer.audio.Play();
                        currentSellingItem = i;
                        currentSellingQuantity = 1;
                        showingSaleDilemma = true;
                    }
                }
            }
            
            GUI.DrawTexture(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage], tabTextureBlack);
			GUI.DrawTexture(GUIHelper.InnerTabRectFromOuter(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage]), tabTextureWhite);
            // totalPages is 0 for an empty inventory, which would read "Page 1 of 0", so 1 is
            // shown instead.
            GUI.Label(ScreenFitter.getInstance().inventoryItemButtonRects[itemsPerPage], "Page " + (currentPage + 1) + " of " + ((totalPages == 0) ? "1" : totalPages.ToString()), GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
            
		}
	}

    private static int totalPages {
        get {
            // Rounds up: 7 items at 3 per page give 3 pages; 0 items give 0.
            return (int)(System.Math.Ceiling(items.Count / (double)itemsPerPage));
        }
    }

    /// <summary>
    /// Wraps from the first page to the last; with no items the page stays where it is.
    /// </summary>
    private static void OnPreviousPageClick() {
        if (totalPages > 0) {
            currentPage--;
            if (currentPage < 0) {
                currentPage = totalPages - 1;
            }
        }
    }
    /// <summary>
    /// Wraps past the last page to 0; with no items, 1 &gt;= 0 sends it straight back to 0.
    /// </summary>
    private static void OnNextPageClick() {
        currentPage++;
        if (currentPage >= totalPages) {
            currentPage = 0;
        }
    }
	
	
	
	/// <summary>
	/// Adds count to a pending stack with the same description, else appends a new stack; count is
	/// added as given, including zero or negative values.
	/// </summary>
	public static void AddPendingItem (string description, int count) {
		
		for(int i = 0; i < pendingItems.Count; i++) {
			
			if (pendingItems[i].description == description) {
				pendingItems[i].quantity += count;
				return;
			}
			
		}
		
		InventoryItem newItem = new InventoryItem(description, count);
		pendingItems.Add(newItem);
		
	}

	public static void AddItem (string description, int count) {
		
		for(int i = 0; i < items.Count; i++) {
			
			if (items[i].description == description) {
				items[i].quantity += count;
				return;
			}
			
		}
		
		InventoryItem newItem = new InventoryItem(description, count);
		items.Add(newItem);
		
	}
	
	/// <summary>
	/// HasItem(description, 1) returns 0 early for a missing stack or one with quantity below 1;
	/// otherwise the search returns that stack's quantity.
	/// </summary>
	public static int GetQuantityOfItem(string description) {
		
		if (!HasItem(description, 1))
			return 0;
		
		for(int i = 0; i < items.Count; i++) {
			
			if (items[i].description == description) {
				return items[i].quantity;
			}
			
		}
		
		return 0;
		
	}
	
	/// <summary>
	/// Only the first stack with this description decides; true when its quantity is at least
	/// count.
	/// </summary>
	public static bool HasItem (string description, int count) {
		
		for(int i = 0; i < items.Count; i++) {
			
			if (items[i].description == description) {
				if (items[i].quantity >= count)
					return true;
				
				return false;
			}
			
		}
		
		return false;
		
	}
	
	/// <summary>
	/// Takes count from the first matching stack and drops the stack when it reaches exactly 0; a
	/// stack with too few units is left unchanged.
	/// </summary>
	public static bool RemoveItem(string description, int count) {// Returns false if not possible, true if it worked.
		
		for (int i = 0; i < items.Count; i++) {
			
			if (items[i].description == description) {
				if (items[i].quantity >= count) {
					items[i].quantity -= count;
					
					if (items[i].quantity == 0)
						items.Remove(items[i]);
					
					return true;
				}
				else {
					return false;
				}
			}
			
		}

		return false;
		
	}
	
	public static void ClearPendingItems () {
		// Replaces the list instead of clearing it, so code still holding the old list keeps
		// seeing its entries.
		pendingItems = new List<InventoryItem>();
	}
	
	/// <summary>
	/// pendingItems is not emptied, so a second call adds the same counts again.
	/// </summary>
	public static void AddPendingItemsToTotal () {
		
		for (int i = 0; i < pendingItems.Count; i++) {
			AddItem(pendingItems[i].description, pendingItems[i].quantity);
		}
		
	}
	
	/// <summary>
	/// Writes the count plus one description and quantity per index. Keys past a smaller new count
	/// stay from older saves, but Load reads only up to the count.
	/// </summary>
	public static void Save () {
		PlayerPrefs.SetInt("Inventory_TotalItems", items.Count);
		for (int i = 0; i < items.Count; i ++) {
			PlayerPrefs.SetString("Inventory_ItemIDAt_"+i.ToString(), items[i].description);
			PlayerPrefs.SetInt("Inventory_ItemQtyAt_"+i.ToString(), items[i].quantity);
		}
	}
	
	/// <summary>
	/// Goes through AddItem onto whatever items already holds, so loading into a non-empty list
	/// adds the saved counts onto existing stacks.
	/// </summary>
	public static void Load() {
		int total = PlayerPrefs.GetInt("Inventory_TotalItems", 0);
		for (int i = 0; i < total; i ++) {
			AddItem(PlayerPrefs.GetString("Inventory_ItemIDAt_"+i.ToString()), PlayerPrefs.GetInt("Inventory_ItemQtyAt_"+i.ToString()));
		}
	}
	
}
