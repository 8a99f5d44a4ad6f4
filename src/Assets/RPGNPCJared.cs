/*
 * Defines one townsperson whose quest, at index 4, needs three of one inventory item. Greeting
 * nodes 0 and 1 each open a conversation. Every other node returns to node 0 or ends the talk with
 * code 2.
 */
using UnityEngine;

// Jared is sure his startup is the next big thing.
public class RPGNPCJared : RPGNPC
{
	private const int QUEST_INDEX = 4;
	
	public RPGNPCJared() : base("Jared", "RPGAssets/NPCs/Jared")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		// With greetingNodes {0, 1}, switchToRandomConversationNode picks either greeting at
		// random.
		questOfferNode = 2;
		
		jobCode = QUEST_INDEX;
		jobActivityString = "Testing Jared's new app...";
		jobReward = 25;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Hey! Jared, founder of the next big thing. Want in?");
		setNode(1, "Can't talk long, I've got investors calling.");
		
		// Both greetings get identical buttons, so the random pick never changes the player's
		// choices.
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			setButton(node, 1, "Here are the servers", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "Your startup?", 0, 3);
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "The bandits stole my servers. Bring me 3 Servers and I'll make it worth your while!");
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "This city runs on ideas. Mine just needs a little hardware.");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "Want to test my new app? 25 credits for an hour.");
		// Code 15 is the do-the-job action; Not now returns to the first greeting rather than the
		// one shown before.
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		setNode(5, "No more testing today. The app needs patching.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("Server Room",
			"Jared needs 3 Servers to get his startup running again.",
			"Jared's servers hum again. He pays you partly in shares of his company.",
			100);
		
		// CanComplete passes this quantity to Inventory.HasItem, and completeQuest removes the
		// same number.
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.SERVER, 3));
		quest.rewardItems.Add(new InventoryItem(InventoryDictionary.SHARES, 1));
		
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
