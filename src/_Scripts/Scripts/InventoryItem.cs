/*
 * One item stack keyed by its description string; the constructor stores its count and takes its
 * sale price from InventoryDictionary.
 */
using UnityEngine;

public class InventoryItem {

	public string description;
	public string longDescription;
	public int value = 10;
	public int quantity;
	public double probability;
	public bool reservedForQuest;
	
	public InventoryItem(string cDescription, int cQuantity) {

		description = cDescription;
		quantity = cQuantity;
		longDescription = "";
		
		value = InventoryDictionary.GetValue(description);
	
	}

}
