using UnityEngine;

//
//Singleton holding the shop's items and the player's money.
//The upgrades' effects are worked out from the items each time they are read.
//
public class ShopSettings
{
	public const int TOTAL_SHOP_ITEMS = 5;
	
	//Where each upgrade sits in shopItemRecords.
	private const int EXTRA_HEART = 0;
	private const int SCORE_DOUBLER = 1;
	private const int MONEY_DOUBLER = 2;
	private const int SECOND_EXTRA_HEART = 3;
	private const int THIRD_EXTRA_HEART = 4;
	
	//Health at the start of a mission without upgrades: three hearts, two points a heart.
	private const int BASE_HEALTH = 6;
	private const int HEALTH_PER_HEART = 2;
	
	private static ShopSettings instance = null;
	
	public ShopItemRecord[] shopItemRecords;
	
	//Credits the player can spend.
	public int playerMoney;
	
	private ShopSettings()
	{
		//Titles are the save keys of the items: don't change them.
		shopItemRecords = new ShopItemRecord[TOTAL_SHOP_ITEMS];
		shopItemRecords[EXTRA_HEART] = new ShopItemRecord("Extra Heart", "Start every mission with one more heart.", 100, SCORE_DOUBLER, false);
		shopItemRecords[SCORE_DOUBLER] = new ShopItemRecord("Score Doubler", "Every point you score in a mission counts twice.", 250, MONEY_DOUBLER);
		shopItemRecords[MONEY_DOUBLER] = new ShopItemRecord("Coin Doubler", "Every coin you pick up in a mission counts twice.", 400, SECOND_EXTRA_HEART);
		shopItemRecords[SECOND_EXTRA_HEART] = new ShopItemRecord("Second Extra Heart", "Start every mission with another heart.", 600, THIRD_EXTRA_HEART);
		shopItemRecords[THIRD_EXTRA_HEART] = new ShopItemRecord("Third Extra Heart", "Start every mission with a third extra heart.", 1000, THIRD_EXTRA_HEART);
		
		playerMoney = 0;
	}
	
	//
	//Gets the one ShopSettings, loading it the first time.
	//
	public static ShopSettings getInstance()
	{
		if (instance == null)
		{
			instance = new ShopSettings();
			instance.load();
		}
		return instance;
	}
	
	//True if the player bought the item and has it switched on.
	private bool isOn(int itemIndex)
	{
		return shopItemRecords[itemIndex].purchased && shopItemRecords[itemIndex].active;
	}
	
	//Health points a mission starts with.
	public int startingHealth
	{
		get
		{
			int health = BASE_HEALTH;
			if (isOn(EXTRA_HEART)) health += HEALTH_PER_HEART;
			if (isOn(SECOND_EXTRA_HEART)) health += HEALTH_PER_HEART;
			if (isOn(THIRD_EXTRA_HEART)) health += HEALTH_PER_HEART;
			return health;
		}
	}
	
	public int scoreMultiplier
	{
		get
		{
			return isOn(SCORE_DOUBLER) ? 2 : 1;
		}
	}
	
	public int moneyMultiplier
	{
		get
		{
			return isOn(MONEY_DOUBLER) ? 2 : 1;
		}
	}
	
	//Any upgrade switched on rules out the top grade.
	public bool anyUpgradesActive
	{
		get
		{
			for (int i = 0; i < shopItemRecords.Length; i++)
			{
				if (isOn(i)) return true;
			}
			return false;
		}
	}
	
	//
	//Loads the items and the player's money using PlayerPrefs.
	//
	public void load()
	{
		for (int i = 0; i < shopItemRecords.Length; i++)
		{
			shopItemRecords[i].load();
		}
		playerMoney = PlayerPrefs.GetInt("Player Money", 0);
	}
	
	//
	//Saves the items and the player's money using PlayerPrefs.
	//
	public void save()
	{
		for (int i = 0; i < shopItemRecords.Length; i++)
		{
			shopItemRecords[i].save();
		}
		PlayerPrefs.SetInt("Player Money", playerMoney);
	}
}
