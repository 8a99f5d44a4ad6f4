using UnityEngine;

//
//Class used to store an item the player can buy.
//
public class ShopItemRecord
{
	public string title;
	public string description;
	public int price;
	
	//If false, the player can buy the item. 
	public bool locked;
	
	//The ID of an item that purchasing this item will unlock.
	public int unlockOnPurchase;
	
	private bool defaultLocked;
	
	//True if they bought the item.
	public bool purchased;
	public bool active;

	public ShopItemRecord(string newTitle, string newDescription, int newPrice, int newUnlockOnPurchase, bool newDefaultLocked = true)
	{
		title = newTitle;
		description = newDescription;
		price = newPrice;
		unlockOnPurchase = newUnlockOnPurchase;
		
		locked = newDefaultLocked;
		defaultLocked = newDefaultLocked;
		purchased = false;
		active = false;
	}
	
	//
	//Loads item stats using PlayerPrefs.
	//
	public void load()
	{
		// An item built unlocked stays unlocked whatever was saved. Otherwise a missing key reads
		// as locked.
		if (defaultLocked == false)
		{
			locked = false;
		}
		else locked = (PlayerPrefs.GetInt(title + " locked", 1) == 1) ? true : false;
		
		// Missing keys read as not purchased and not active.
		purchased = (PlayerPrefs.GetInt(title + " purchased", 0) == 1) ? true : false;
		active = (PlayerPrefs.GetInt(title + " active", 0) == 1) ? true : false;
	}
	
	//
	//Saves the item stats using PlayerPrefs.
	//
	public void save()
	{
		// Keys are the title plus a suffix, so two items with the same title share their saved
		// state.
		PlayerPrefs.SetInt(title + " locked", locked ? 1 : 0);
		PlayerPrefs.SetInt(title + " purchased", purchased ? 1 : 0);
		PlayerPrefs.SetInt(title + " active", active ? 1 : 0);
	}
}
