using UnityEngine;

//one building (or tree, rig, glacier) of the scrolling grid; Main lays them out
public class Building
{
	private static System.Random random=new System.Random();
	
	public GameObject gameObject;
	public int gridY;
	public float x;
	public float height;
	public float displayXOffset;
	public float displayYOffset;
	
	//place the 2x2 building somewhere inside its 6x6 block
	public void generateDisplayOffsets()
	{
		displayXOffset=1+(float)random.NextDouble()*4;
		displayYOffset=1+(float)random.NextDouble()*4;
	}
}
