/*
 * Describes one townsperson with quest index 1, two greetings, an offer, a chat and a daily job.
 * setupQuestRecords lists two required items and no reward items. Handing the quest in therefore
 * pays only the credits QuestLog.completeQuest adds from the record.
 */
using UnityEngine;

// Maalik carts timber from the forest to the city.
public class RPGNPCMaalik : RPGNPC
{
	private const int QUEST_INDEX = 1;
	
	public RPGNPCMaalik() : base("Maalik", "RPGAssets/NPCs/Maalik")
	{
		greetingNodes = new int[] {0, 1};
		questIndex = QUEST_INDEX;
		questOfferNode = 2;
		
		// Index 1 doubles as the job code, which keeps the quest, its buttons and the job on one
		// number.
		jobCode = QUEST_INDEX;
		jobActivityString = "Loading logs onto Maalik's cart...";
		jobReward = 25;
		jobAvailableNode = 4;
		jobUnavailableNode = 5;
		
		// greetings
		setNode(0, "Maalik's the name, trading's the game. What can I do for you?");
		setNode(1, "Good to see you! My cart has seen better days.");
		
		for(int node=0; node<2; node++)
		{
			setButton(node, 0, "Need a hand?", 0, 2);
			setButton(node, 1, "Here are the parts", 21, QUEST_INDEX);
			setButton(node, 2, "Any work?", 16, 0);
			setButton(node, 3, "Your cart?", 0, 3);
			// Slot 4 is never set, so it stays invisible; slot 5, at the bottom of the right
			// column, is the exit.
			setButton(node, 5, "Bye", 2, 0);
		}
		
		// the quest
		setNode(2, "My cart is falling apart. Bring me 2 Rubber Sap and 1 Brass and I'll pay you well.");
		setButton(2, 0, "I'm on it", 20, QUEST_INDEX);
		setButton(2, 3, "Not now", 0, 0);
		
		// a chat
		setNode(3, "I take timber to the city every week. The bandits make the road dangerous.");
		setButton(3, 0, "I see", 0, 0);
		setButton(3, 5, "Bye", 2, 0);
		
		// the odd job
		setNode(4, "These logs need loading onto my cart. 25 credits?");
		setButton(4, 0, "Do it", 15, 0);
		setButton(4, 3, "Not now", 0, 0);
		
		setNode(5, "The cart is full for today. Try again tomorrow.");
		setButton(5, 0, "OK", 0, 0);
		setButton(5, 5, "Bye", 2, 0);
	}
	
	public static void setupQuestRecords()
	{
		QuestRecord quest = new QuestRecord("Wheels For The Cart",
			"Maalik needs 2 Rubber Sap and 1 Brass to fix his cart.",
			"Maalik's cart rolls again, and he pays you for the parts.",
			200);
		
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.RUBBER_SAP, 2));
		quest.requiredItems.Add(new InventoryItem(InventoryDictionary.BRASS, 1));
		
		// QuestLog.Init must have created the array first. Index 1 must stay unique, or another
		// quest would be overwritten and share its save keys.
		QuestLog.AddQuest(QUEST_INDEX, quest);
	}
}
