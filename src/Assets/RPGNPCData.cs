using UnityEngine;

/*
 * Everyone who lives in town. The RPGSceneManager picks them out by name to fill its scenes.
 */
public class RPGNPCData
{
	private RPGNPC[] npcs;
	
	public RPGNPCData()
	{
		npcs = new RPGNPC[7];
		
		// downtown
		npcs[0] = new RPGNPCDiamond();
		npcs[1] = new RPGNPCKussum();
		npcs[2] = new RPGNPCJared();
		
		// waterfront
		npcs[3] = new RPGNPCMary();
		npcs[4] = new RPGNPCBlake();
		
		// forest village
		npcs[5] = new RPGNPCHajime();
		npcs[6] = new RPGNPCMaalik();
	}
	
	public RPGNPC getNPCByName(string npcName)
	{
		for(int i=0; i<npcs.Length; i++)
		{
			if(npcs[i].getName() == npcName)
			{
				return npcs[i];
			}
		}
		
		Debug.Log("No NPC called " + npcName);
		return null;
	}
}
