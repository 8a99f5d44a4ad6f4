/*
 * Sets up one townsperson with quest index 3 and a 20-credit daily job. Conversation moves between
 * nodes through code-0 buttons whose argument is the target node. The node numbers used as
 * arguments must therefore match the setNode calls.
 */
using UnityEngine;

// Kusum sells flowers downtown.
public class RPGNPCKussum : RPGNPC
{
	private const int QUEST_INDEX = 3;
	
	public RPGNPCKussum() : base("Kusum", "RPGAssets/NPCs/Kusum")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		// Any code-0 button whose argument is 2 counts as an offer route and is hidden once the
		// quest is opened.
		questOfferNode = 2;
		
		jobCode = QUEST_INDEX;
		jobActivityString = "Delivering flowers around town...";
		jobReward = 20;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Hello! Flowers for someone special?");
		setNode(1, "Oh, hi again! The shop is busy today.");
		
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			// setButton makes this visible, but entering the node switches it off unless the
			// player holds everything the quest requires.
			setButton(node, 1, "Here's the liquor", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "Your shop?", 0, 3);
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "My mother turns eighty soon. Could you find 2 bottles of Mountain Spirit Liquor for her party?");
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "I came to the city with nothing but my necklace. Now I have a shop!");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "I have flowers to deliver around town. 20 credits?");
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		setNode(5, "All delivered for today, thank you! Come back tomorrow.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("A Party For Mum",
			"Kusum needs 2 Mountain Spirit Liquor for her mother's party.",
			"Kusum is overjoyed. She gives you her necklace for luck.",
			120);
		
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.MOUNTAIN_SPIRIT_LIQUOR, 2));
		quest.rewardItems.Add(new InventoryItem(InventoryDictionary.KUSUMS_NECKLACE, 1));
		
		// The opened and completed flags saved for index 3 are loaded into this record here.
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
