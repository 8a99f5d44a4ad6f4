/*
 * Sets up one townsperson with quest index 5, whose only requirement is two of one item and whose
 * only reward is credits. The constructor does not read QuestLog, so it can run before or after
 * setupQuestRecords. A node, however, may be shown only once the quest is registered.
 */
using UnityEngine;

// Mary keeps the lighthouse on the waterfront.
public class RPGNPCMary : RPGNPC
{
	private const int QUEST_INDEX = 5;
	
	public RPGNPCMary() : base("Mary", "RPGAssets/NPCs/Mary")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		// updateQuestButtons looks this index up in QuestLog each time a node is entered, so it
		// must match the one passed to AddQuest.
		questOfferNode = 2;
		
		jobCode = QUEST_INDEX;
		jobActivityString = "Mending Mary's fishing nets...";
		jobReward = 20;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Welcome to the waterfront. Mind the gulls.");
		setNode(1, "Hello, dear. The sea is rough today.");
		
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			setButton(node, 1, "Here's the oil", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "The lighthouse?", 0, 3);
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "The lighthouse lamp is running dry. Could you bring me 2 Oil Drums?");
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "I have kept the light burning for thirty years. Ships still need it.");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "My fishing nets need mending. 20 credits for the job?");
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		// This node has no job button, only OK back to node 0 and Bye.
		setNode(5, "The nets are fine for today. Come back tomorrow.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("Keep The Light On",
			"Mary needs 2 Oil Drums for the lighthouse lamp.",
			"The lighthouse shines again. Mary pays you from her savings.",
			250);
		
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.OIL_DRUM, 2));
		
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
