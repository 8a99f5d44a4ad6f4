/*
 * Builds one townsperson with quest index 0, using all six nodes the base class allows: greetings,
 * an offer, a chat and the job nodes. A seventh node would fall outside the base arrays. The job's
 * day is kept by the base class under a PlayerPrefs key built from the name.
 */
using UnityEngine;

// Hajime keeps the old shrine in the forest village.
public class RPGNPCHajime : RPGNPC
{
	private const int QUEST_INDEX = 0;
	
	/// <summary>
	/// The name given here is also what RPGNPCData.getNPCByName matches and part of the saved
	/// job-day key.
	/// </summary>
	public RPGNPCHajime() : base("Hajime", "RPGAssets/NPCs/Hajime")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		questOfferNode = 2;
		
		jobCode = QUEST_INDEX;
		jobActivityString = "Sweeping the shrine steps...";
		jobReward = 20;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Welcome to our village, pilot. The forest is quiet today.");
		setNode(1, "Ah, the pilot! The bandits left us alone this morning.");
		
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			setButton(node, 1, "Here's the wood", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "The shrine?", 0, 3);
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "The shrine roof leaks. I need 3 Cedar and 1 Mahogany. The bandits carry timber in their sacks.");
		// Code 20 accepts the quest; once the quest is opened, this button and every code-0 button
		// pointing at node 2 are hidden.
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "I have kept this shrine for forty years. Under it is a door nobody can open.");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "The shrine steps need sweeping. I can pay you 20 credits.");
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		setNode(5, "You swept them already today. Come back tomorrow.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("Shrine Repairs",
			"Hajime needs 3 Cedar and 1 Mahogany to mend the shrine roof.",
			"Hajime mends the roof. He gives you a rusty key he found under the shrine.",
			150);
		
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.CEDAR, 3));
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.MAHOGANY, 1));
		quest.rewardItems.Add(new InventoryItem(InventoryDictionary.OLD_KEY, 1));
		
		// Stores the quest in slot 0 and reads back whether it was saved as opened or completed.
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
