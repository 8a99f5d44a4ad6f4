/*
 * Maps item description strings to a sale flag and a sale price, with both tables built once by
 * initItemValues. GetValue builds the tables itself when needed and falls back to 10 for
 * descriptions without a price. GetCanSell only reads canSell, so the tables must already exist,
 * and it answers false for unknown descriptions. The constants are the description strings used as
 * keys, and each new InventoryItem takes its price from GetValue.
 */
using System.Collections.Generic;

public class InventoryDictionary {
	
	public const string CEDAR = "Cedar";
	public const string MAHOGANY = "Mahogany";
	public const string RUBBER_SAP = "Rubber Sap";
	public const string MAPLE = "Maple";
	public const string BRASS = "Brass";
	public const string OLD_KEY = "Old Key";
	public const string BANDIT_LEADERS_MEMORY_STICK = "Bandit Leader's memory stick.";
	public const string SHARES = "Startup Shares";
	public const string KUSUMS_NECKLACE = "Kusum's Necklace";
	public const string SERVER = "Server";
	public const string OCEAN_SHIP_COMPONENT = "Ocean bandit ship part";
	public const string DIAMONDS = "Diamonds";
	public const string CITY_SHIP_COMPONENT = "City bandit ship part";
	public const string CITY_BANDITS_SECRET_PASS = "Bandit V.I.P. Pass (City)";
	public const string OCEAN_BANDITS_SECRET_PASS = "Bandit V.I.P. Pass (Ocean)";
	public const string FOREST_BANDITS_SECRET_PASS = "Bandit V.I.P. Pass (Forest)";
	public const string MOUNTAIN_SPIRIT_LIQUOR = "Mountain Spirit Liquor";
	public const string COLTAN = "Coltan";
	public const string OLD_STYLE_BATTERY = "Old style battery";
	public const string OIL_DRUM = "Oil Drum";
	public const string MANGANESE = "Manganese";
	
	/// <summary>
	/// Stays null until initItemValues runs, so it also marks whether both tables are built.
	/// </summary>
	static Dictionary<string, int> itemValues = null;
	static Dictionary<string, bool> canSell;
	
	public static void initItemValues() {
		if (itemValues != null)
			return;
		
		canSell = new Dictionary<string, bool>();
		itemValues = new Dictionary<string, int>();

		// Each entry pairs a sale flag with a price; Dictionary.Add throws on a repeated key, so
		// each description may appear only once per table.
		canSell.Add(CEDAR, true);
		itemValues.Add(CEDAR, 10);
		
		canSell.Add(MAHOGANY, true);
		itemValues.Add(MAHOGANY, 50);
		
		canSell.Add(RUBBER_SAP, true);
		itemValues.Add(RUBBER_SAP, 30);
		
		canSell.Add(MAPLE, true);
		itemValues.Add(MAPLE, 100);
		
		canSell.Add(BRASS, true);
		itemValues.Add(BRASS, 90);
		
		// Unsellable items get no price entry, so GetValue returns 10 for them.
		canSell.Add(OLD_KEY, false);
		
		canSell.Add(BANDIT_LEADERS_MEMORY_STICK, false);
		
		canSell.Add(SHARES, false);
		
		canSell.Add(KUSUMS_NECKLACE, false);
		
		canSell.Add(SERVER, true);
		itemValues.Add(SERVER, 10);
		
		canSell.Add(OCEAN_SHIP_COMPONENT, true);
		itemValues.Add(OCEAN_SHIP_COMPONENT, 10);
		
		canSell.Add(DIAMONDS, true);
		itemValues.Add(DIAMONDS, 10);
		
		canSell.Add(CITY_SHIP_COMPONENT, true);
		itemValues.Add(CITY_SHIP_COMPONENT, 10);
		
		canSell.Add(CITY_BANDITS_SECRET_PASS, true);
		itemValues.Add(CITY_BANDITS_SECRET_PASS, 100);
		
		canSell.Add(OCEAN_BANDITS_SECRET_PASS, true);
		itemValues.Add(OCEAN_BANDITS_SECRET_PASS, 200);
		
		canSell.Add(FOREST_BANDITS_SECRET_PASS, true);
		itemValues.Add(FOREST_BANDITS_SECRET_PASS, 50);
		
		canSell.Add(MOUNTAIN_SPIRIT_LIQUOR, true);
		itemValues.Add(MOUNTAIN_SPIRIT_LIQUOR, 60);
		
		canSell.Add(COLTAN, true);
		itemValues.Add(COLTAN, 100);
		
		canSell.Add(OLD_STYLE_BATTERY, true);
		itemValues.Add(OLD_STYLE_BATTERY, 150);
		
		canSell.Add(OIL_DRUM, true);
		itemValues.Add(OIL_DRUM, 200);
		
		canSell.Add(MANGANESE, true);
		itemValues.Add(MANGANESE, 120);		
	}
	
	/// <summary>
	/// Descriptions missing from the table count as unsellable.
	/// </summary>
	public static bool GetCanSell (string itemID) {
		
		if (canSell.ContainsKey(itemID))
			return canSell[itemID];
		else
			return false;
		
	}
	
	/// <summary>
	/// Builds the tables on first use. Example: "Maple" gives 100, and an unknown description gives
	/// 10.
	/// </summary>
	public static int GetValue (string itemID) {
		
		initItemValues();
		
		if (itemValues.ContainsKey(itemID))
			return itemValues[itemID];
		else
			return 10;
		
	}
	
}
