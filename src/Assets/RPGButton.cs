using UnityEngine;

//
//One of the six buttons of an RPGButtonSet.
//
public class RPGButton
{
	public string caption = string.Empty;
	
	//What the RPGSceneManager does when it is pressed, and with what (node, NPC, zone, scene or quest).
	public int actionCode = -1;
	public int actionArg = -1;
	
	public bool visible = false;
	
	//Where it is drawn; x slides in and out.
	public float x;
	public float y;
}
