/*
 * Holds one mission's loot table as a list of items with running probability totals, and draws an
 * item with a single uniform random number.
 */
using UnityEngine;
using System.Collections.Generic;

public class MissionData
{
	private List<InventoryItem> loot = new List<InventoryItem>();

	private System.Random chanceGenerator;

	public MissionData ()
	{
		chanceGenerator = new System.Random();
	}
	
	/// <summary>
	/// Stores the running total rather than the item's own chance. For example, adding 0.7, 0.2 and
	/// 0.1 stores about 0.7, 0.9 and 1.0.
	/// </summary>
	public void AddLootItem(string itemDescription, double itemProbability) {
		InventoryItem newLootItem = new InventoryItem(itemDescription, 0);
		if(loot.Count > 0) {
			itemProbability += loot[loot.Count - 1].probability;
		}
		newLootItem.probability = itemProbability;
		loot.Add(newLootItem);
	}
	
	public string GetLootString() {
		string lootString = string.Empty;
		
		for(int i = 0; i < loot.Count; i++) {
			lootString = lootString + loot[i].description + "\n";
		}
		
		return lootString;
	}
	
	/// <summary>
	/// NextDouble is in [0, 1). The first item whose running total is above it wins, so with totals
	/// 0.5 and 1.0 a draw of 0.62 picks the second item. An empty table gives "NOT FOUND".
	/// </summary>
	public string GetLootChoice() {
	 	double chance = chanceGenerator.NextDouble();
		for(int i = 0; i < loot.Count; i++) {
			if(loot[i].probability > chance)
				return loot[i].description;
		}
		
		return "NOT FOUND";
	}
	
}
