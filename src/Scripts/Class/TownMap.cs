using UnityEngine;

/*
 * This class handles the collision detection, scene transition etc of the game's central town map hub.
 */
public class TownMap {
	/// <summary>
	/// The class holds no fields or other members, and the constructor does nothing.
	/// </summary>
	public TownMap()
	{
	}
}
