using UnityEngine;
using System.Collections.Generic;

//
//Class used to store a quest an NPC can give the player.
//
public class QuestRecord
{
	public string title;
	public string openingDescription;
	public string completedDescription;
	
	//True once the player accepted the quest.
	public bool opened;
	//True once the player handed in the items.
	public bool completed;
	
	public int creditReward;
	
	//What the player gets for finishing the quest, on top of the credits.
	public List<InventoryItem> rewardItems;
	
	//The loot the player has to hand in to finish the quest.
	public List<InventoryItem> requiredItems;

	public QuestRecord(string newTitle, string newOpeningDescription, string newCompletedDescription, int newCreditReward)
	{
		title = newTitle;
		openingDescription = newOpeningDescription;
		completedDescription = newCompletedDescription;
		creditReward = newCreditReward;
		
		opened = false;
		completed = false;
		
		rewardItems = new List<InventoryItem>();
		requiredItems = new List<InventoryItem>();
	}
}
