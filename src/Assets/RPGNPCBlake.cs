/*
 * Sets up one townsperson: six conversation nodes and their buttons, a quest and a daily odd job,
 * all tied to QUEST_INDEX. The constructor only fills in the nodes. setupQuestRecords must
 * register the quest with QuestLog before any node is shown, because updateQuestButtons reads the
 * quest from there.
 */
using UnityEngine;

// Blake salvages what the bandits sink.
public class RPGNPCBlake : RPGNPC
{
	private const int QUEST_INDEX = 6;
	
	public RPGNPCBlake() : base("Blake", "RPGAssets/NPCs/Blake")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		// Buttons that lead to node 2 are hidden once the quest is opened, and so is the accept
		// button on node 2.
		questOfferNode = 2;
		
		jobCode = QUEST_INDEX;
		jobActivityString = "Scrubbing the deck of Blake's boat...";
		jobReward = 30;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Blake. Salvage. If it sank, I can sell it.");
		setNode(1, "You again? Brought me anything shiny?");
		
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			// Starts visible, but each time a node is entered it stays visible only while
			// QuestLog.CanComplete holds for this quest.
			setButton(node, 1, "Here's the salvage", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "Salvage?", 0, 3);
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "I'm rebuilding an old boat. I need 2 Ocean bandit ship parts and an Old style battery.");
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "The bandits sink more than they steal. Good for business.");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "My deck needs scrubbing. 30 credits.");
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		setNode(5, "The deck's clean. Come back tomorrow.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("Salvage Job",
			"Blake needs 2 Ocean bandit ship parts and 1 Old style battery for his boat.",
			"Blake's boat is afloat again, and he pays you in cash.",
			350);
		
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.OCEAN_SHIP_COMPONENT, 2));
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.OLD_STYLE_BATTERY, 1));
		
		// Index 6 is the last of QuestLog's seven slots. QuestLog.Init must run first, and
		// AddQuest loads the saved opened and completed flags here.
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
