using UnityEngine;
using System.Collections.Generic;

/*
 * Keeps every quest the NPCs give out, at a fixed index each. The NPC classes register their quests
 * in setupQuestRecords(), which is also where each quest picks up its saved state.
 */
public class QuestLog {
	
	public const int TOTAL_QUESTS = 7;
	
	//The quest whose status is showing in the RPG scene.
	public static QuestRecord currentQuest;
	
	private static QuestRecord[] quests;
	
	public static void Init()
	{
		quests = new QuestRecord[TOTAL_QUESTS];
		currentQuest = null;
	}
	
	//
	//Puts a quest at its index and loads its state using PlayerPrefs.
	//
	public static void AddQuest(int index, QuestRecord quest)
	{
		quests[index] = quest;
		
		quest.opened = TypeHelper.BoolFromInt(PlayerPrefs.GetInt("Quest_Opened_" + index.ToString(), 0));
		quest.completed = TypeHelper.BoolFromInt(PlayerPrefs.GetInt("Quest_Completed_" + index.ToString(), 0));
	}
	
	public static QuestRecord GetQuest(int index)
	{
		return quests[index];
	}
	
	public static void startQuest(int questIndex)
	{
		quests[questIndex].opened = true;
		currentQuest = quests[questIndex];
	}
	
	//
	//True if the quest is running and the player holds everything it needs.
	//
	public static bool CanComplete(int questIndex)
	{
		QuestRecord quest = quests[questIndex];
		
		if (!quest.opened || quest.completed)
			return false;
		
		for (int i = 0; i < quest.requiredItems.Count; i++) {
			if (!Inventory.HasItem(quest.requiredItems[i].description, quest.requiredItems[i].quantity))
				return false;
		}
		
		return true;
	}
	
	//
	//Takes the items, hands out the rewards. The money is saved straight away since the shop reloads it.
	//
	public static void completeQuest(int questIndex)
	{
		QuestRecord quest = quests[questIndex];
		currentQuest = quest;
		
		if (!CanComplete(questIndex))
			return;
		
		int i;
		
		for (i = 0; i < quest.requiredItems.Count; i++) {
			Inventory.RemoveItem(quest.requiredItems[i].description, quest.requiredItems[i].quantity);
		}
		
		quest.completed = true;
		
		ShopSettings.getInstance().playerMoney += quest.creditReward;
		ShopSettings.getInstance().save();
		
		for (i = 0; i < quest.rewardItems.Count; i++) {
			Inventory.AddItem(quest.rewardItems[i].description, quest.rewardItems[i].quantity);
		}
	}
	
	//
	//The quests the player has taken on, in index order (for the quests screen).
	//
	public static List<QuestRecord> GetStartedQuests()
	{
		List<QuestRecord> started = new List<QuestRecord>();
		
		for (int i = 0; i < quests.Length; i++) {
			if (quests[i] != null && quests[i].opened)
				started.Add(quests[i]);
		}
		
		return started;
	}
	
	//
	//Saves the quest states using PlayerPrefs.
	//
	public static void Save()
	{
		for (int i = 0; i < quests.Length; i++) {
			if (quests[i] != null) {
				PlayerPrefs.SetInt("Quest_Opened_" + i.ToString(), TypeHelper.IntFromBool(quests[i].opened));
				PlayerPrefs.SetInt("Quest_Completed_" + i.ToString(), TypeHelper.IntFromBool(quests[i].completed));
			}
		}
	}
	
	//
	//Forgets all progress (the player data was deleted).
	//
	public static void ClearAll()
	{
		for (int i = 0; i < quests.Length; i++) {
			if (quests[i] != null) {
				quests[i].opened = false;
				quests[i].completed = false;
			}
		}
		
		currentQuest = null;
	}
}
