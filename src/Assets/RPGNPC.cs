using UnityEngine;

/*
 * Someone in town you can talk to. A conversation is a set of nodes, each one a line of speech and the
 * buttons you can answer with (the RPGSceneManager action codes: 0 go to node, 2 leave, 15 do the job,
 * 16 ask for work, 20 accept the quest, 21 hand the quest in).
 *
 * Each NPC has one quest and one odd job a day. The quest buttons only show when they make sense:
 * the offer while the quest is not started, the hand-in while the player holds what it needs.
 */
public class RPGNPC
{
	protected const int TOTAL_NODES = 6;
	
	private static System.Random randomGenerator = new System.Random();
	
	private string npcName;
	private string textureName;
	
	//Portrait position; x slides in and out.
	public float x;
	
	public SpeechBubbleLayoutRecord currentSpeechBubble = null;
	
	protected string[] nodeTexts = new string[TOTAL_NODES];
	protected RPGButtonSet[] nodeButtonSets = new RPGButtonSet[TOTAL_NODES];
	
	//Nodes a conversation can open with.
	protected int[] greetingNodes = {0};
	private int currentNode = 0;
	
	//The quest this NPC gives, and the node that tells you about it (hidden once the quest is started).
	protected int questIndex = -1;
	protected int questOfferNode = -1;
	
	//Odd jobs
	public int jobAvailableNode;
	public int jobUnavailableNode;
	public int jobCode;
	public string jobActivityString = string.Empty;
	public int jobReward;
	private string lastJobDay;
	
	public RPGNPC(string newName, string newTextureName)
	{
		npcName = newName;
		textureName = newTextureName;
		
		for(int i=0; i<TOTAL_NODES; i++)
		{
			nodeTexts[i] = string.Empty;
			nodeButtonSets[i] = new RPGButtonSet();
		}
		
		lastJobDay = PlayerPrefs.GetString("NPC_" + npcName + "_JobDay", string.Empty);
		
		hide();
	}
	
	public string getName()
	{
		return npcName;
	}
	
	public string getTextureName()
	{
		return textureName;
	}
	
	//The portrait stands on the top of the buttons' third of the screen.
	public float y
	{
		get {return (Screen.height * 0.6666667f) - ScreenFitter.getInstance().rpgNPCHeight;}
	}
	
	public void hide()
	{
		x = ScreenFitter.getInstance().rpgNPCHiddenX;
		
		for(int i=0; i<TOTAL_NODES; i++)
		{
			nodeButtonSets[i].hide();
		}
	}
	
	public RPGButtonSet getCurrentButtonSet()
	{
		return nodeButtonSets[currentNode];
	}
	
	public string getCurrentSpeechBubbleText()
	{
		return nodeTexts[currentNode];
	}
	
	public void switchToConversationNode(int node)
	{
		currentNode = node;
		
		updateQuestButtons();
		
		// lay the new text out in the bubble and start revealing it again ...
		if(currentSpeechBubble == null)
		{
			currentSpeechBubble = new SpeechBubbleLayoutRecord(nodeTexts[currentNode]);
		}
		else
		{
			currentSpeechBubble.initWithText(nodeTexts[currentNode]);
		}
		
		currentSpeechBubble.ResetLineSets();
	}
	
	public void switchToRandomConversationNode()
	{
		switchToConversationNode(greetingNodes[randomGenerator.Next(greetingNodes.Length)]);
	}
	
	private void updateQuestButtons()
	{
		if(questIndex < 0)
		{
			return;
		}
		
		QuestRecord quest = QuestLog.GetQuest(questIndex);
		RPGButton[] buttons = nodeButtonSets[currentNode].buttons;
		
		for(int i=0; i<buttons.Length; i++)
		{
			if(buttons[i].actionCode == 20 || (buttons[i].actionCode == 0 && buttons[i].actionArg == questOfferNode))
			{
				buttons[i].visible = !quest.opened;
			}
			else if(buttons[i].actionCode == 21)
			{
				buttons[i].visible = QuestLog.CanComplete(questIndex);
			}
		}
	}
	
	public bool isJobAvailable()
	{
		return lastJobDay != today();
	}
	
	public void registerDoingJobForToday()
	{
		lastJobDay = today();
	}
	
	public void save()
	{
		PlayerPrefs.SetString("NPC_" + npcName + "_JobDay", lastJobDay);
	}
	
	private static string today()
	{
		return System.DateTime.Now.ToString("yyyy-MM-dd");
	}
	
	protected void setNode(int node, string text)
	{
		nodeTexts[node] = text;
	}
	
	protected void setButton(int node, int slot, string caption, int actionCode, int actionArg)
	{
		nodeButtonSets[node].setButton(slot, caption, actionCode, actionArg);
	}
}
