/*
 * Fills in one townsperson's conversation, quest and odd job through the RPGNPC helpers. Both
 * greeting nodes carry the same five buttons, which lead to the offer, the hand-in, the job, a
 * chat or the exit. Each time a node is entered, the base class shows or hides the quest buttons.
 * The quest itself is registered separately, under index 2, by the static setupQuestRecords.
 */
using UnityEngine;

// Diamond runs a club downtown and hears everything.
public class RPGNPCDiamond : RPGNPC
{
	private const int QUEST_INDEX = 2;
	
	public RPGNPCDiamond() : base("Diamond", "RPGAssets/NPCs/Diamond")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		questOfferNode = 2;
		
		// The job code reuses the quest index, so it differs between NPCs just as the quest
		// indexes do.
		jobCode = QUEST_INDEX;
		jobActivityString = "Standing guard outside the club...";
		jobReward = 30;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Hey, flyboy. Keep it quick, I've got a club to run.");
		setNode(1, "Look who's back. Trouble follows you, doesn't it?");
		
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			setButton(node, 1, "Here's your proof", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "Your club?", 0, 3);
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "The bandits keep hitting my deliveries. Bring me 2 of their ship parts and a V.I.P. pass.");
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "Downtown never sleeps. Neither do the bandits, and they drink for free.");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "I need a guard on the door tonight. 30 credits.");
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		setNode(5, "The door's covered tonight. Come back tomorrow.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("Clip Their Wings",
			"Diamond wants 2 City bandit ship parts and a Bandit V.I.P. Pass (City) as proof.",
			"Diamond swaps your proof for the bandit leader's memory stick. What's on it?",
			300);
		
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.CITY_SHIP_COMPONENT, 2));
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.CITY_BANDITS_SECRET_PASS, 1));
		// QuestLog.completeQuest adds this to the inventory only after both required entries have
		// been removed.
		quest.rewardItems.Add(new InventoryItem(InventoryDictionary.BANDIT_LEADERS_MEMORY_STICK, 1));
		
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
