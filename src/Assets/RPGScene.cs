using UnityEngine;
using System.Collections.Generic;

/*
 * One area of the town: its background, the people you can talk to there and the menus.
 * The scene is always in one mode: the area menu (calm mode), the list of NPCs, talking to an NPC,
 * the mission menu or the "fly this mission?" dilemma. getCurrentButtonSet() hands the manager
 * the buttons of that mode.
 */
public class RPGScene
{
	private string sceneName;
	private string bgTextureName;
	
	private List<RPGNPC> npcs = new List<RPGNPC>();
	private RPGNPC currentNPC = null;
	
	private RPGButtonSet areaMenu = null;
	public RPGButtonSet missionMenu = null;
	
	private RPGButtonSet npcMenu;
	private RPGButtonSet missionDilemmaMenu;
	private RPGButtonSet emptyMenu;
	
	private RPGButtonSet currentButtonSet;
	
	public bool isLeavingArea = false;
	public bool isShowingMissionMenu = false;
	
	public RPGScene(string newName, string newBGTextureName)
	{
		sceneName = newName;
		bgTextureName = newBGTextureName;
		
		npcMenu = new RPGButtonSet();
		npcMenu.setButton(5, "Back", 1, 0);
		npcMenu.backCode = 1;
		
		missionDilemmaMenu = new RPGButtonSet();
		missionDilemmaMenu.setButton(2, "Yes", 9, 0);
		missionDilemmaMenu.setButton(5, "No", 18, 0);
		missionDilemmaMenu.backCode = 18;
		
		// scenes without menus still need something to slide about ...
		emptyMenu = new RPGButtonSet();
		
		currentButtonSet = emptyMenu;
	}
	
	public string getBGTextureName()
	{
		return bgTextureName;
	}
	
	public void addNPC(RPGNPC npc)
	{
		npcMenu.setButton(npcs.Count, npc.getName(), 10, npcs.Count);
		npcs.Add(npc);
	}
	
	public void setAreaMenu(RPGButtonSet newAreaMenu)
	{
		areaMenu = newAreaMenu;
	}
	
	public RPGNPC getCurrentNPC()
	{
		return currentNPC;
	}
	
	public RPGButtonSet getCurrentButtonSet()
	{
		if(currentNPC != null)
		{
			return currentNPC.getCurrentButtonSet();
		}
		
		return currentButtonSet;
	}
	
	private void setCurrentButtonSet(RPGButtonSet newSet)
	{
		currentButtonSet = (newSet != null) ? newSet : emptyMenu;
	}
	
	// back to the start: everything hidden, ready to slide in
	public void reset()
	{
		currentNPC = null;
		
		if(areaMenu != null)
		{
			areaMenu.hide();
		}
		
		if(missionMenu != null)
		{
			missionMenu.hide();
		}
		
		npcMenu.hide();
		missionDilemmaMenu.hide();
		emptyMenu.hide();
		
		for(int i=0; i<npcs.Count; i++)
		{
			npcs[i].hide();
		}
		
		leaveArea();
	}
	
	// calm mode: the area menu
	public void leaveArea()
	{
		currentNPC = null;
		isLeavingArea = true;
		isShowingMissionMenu = false;
		setCurrentButtonSet(areaMenu);
	}
	
	// the people to talk to
	public void enterArea()
	{
		currentNPC = null;
		isLeavingArea = false;
		isShowingMissionMenu = false;
		setCurrentButtonSet(npcMenu);
	}
	
	public void showMissionMenu()
	{
		isLeavingArea = false;
		isShowingMissionMenu = true;
		setCurrentButtonSet(missionMenu);
	}
	
	// Yes or No to the zone, the manager draws the mission info itself
	public void showMissionDilemma()
	{
		isLeavingArea = false;
		isShowingMissionMenu = false;
		setCurrentButtonSet(missionDilemmaMenu);
	}
	
	public void selectNPC(int index)
	{
		isLeavingArea = false;
		isShowingMissionMenu = false;
		
		currentNPC = npcs[index];
		currentNPC.x = ScreenFitter.getInstance().rpgNPCHiddenX;
	}
	
	// the NPC has already slid out, so back to the list of people
	public void leaveConversation()
	{
		enterArea();
	}
	
	public void save()
	{
		for(int i=0; i<npcs.Count; i++)
		{
			npcs[i].save();
		}
	}
}
