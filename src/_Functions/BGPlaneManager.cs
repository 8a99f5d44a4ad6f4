using UnityEngine;
using System.Collections.Generic;

//scrolling ground: each level is a grid of tiles moving with its velocity, wrapping round so it never ends
public class BGPlaneManager
{
	private List<GameObject[,]> levelTiles;
	private List<float> tileWidths;
	private List<float> tileHeights;
	private List<Vector3> velocities;
	private List<Vector3> origins;
	private List<float> offsetsX;
	private List<float> offsetsY;
	
	public void Init()
	{
		levelTiles=new List<GameObject[,]>();
		tileWidths=new List<float>();
		tileHeights=new List<float>();
		velocities=new List<Vector3>();
		origins=new List<Vector3>();
		offsetsX=new List<float>();
		offsetsY=new List<float>();
	}
	
	//velocity is in Unity units per tick, origin is the centre of the middle tile
	public void AddLevel(int columns,int rows,float tileWidth,float tileHeight,Vector3 velocity,Vector3 origin,string prefabName)
	{
		Object prefab=null;
		if(prefabName!=string.Empty)
		{
			prefab=Resources.Load(prefabName);
		}
		if(prefab==null)
		{
			return;
		}
		GameObject[,] tiles=new GameObject[columns,rows];
		for(int c=0;c<columns;c++)
		{
			for(int r=0;r<rows;r++)
			{
				tiles[c,r]=Object.Instantiate(prefab) as GameObject;
			}
		}
		levelTiles.Add(tiles);
		tileWidths.Add(tileWidth);
		tileHeights.Add(tileHeight);
		velocities.Add(velocity);
		origins.Add(origin);
		offsetsX.Add(0);
		offsetsY.Add(0);
		placeTiles(levelTiles.Count-1);
	}
	
	public void Update(long ticks)
	{
		for(int i=0;i<levelTiles.Count;i++)
		{
			//once the grid has moved a whole tile, step it back: the tile that left at one edge comes in at the other
			offsetsX[i]=wrap(offsetsX[i]+velocities[i].x*ticks,tileWidths[i]);
			offsetsY[i]=wrap(offsetsY[i]+velocities[i].y*ticks,tileHeights[i]);
			placeTiles(i);
		}
	}
	
	private float wrap(float offset,float size)
	{
		while(offset<=-size) offset+=size;
		while(offset>=size) offset-=size;
		return offset;
	}
	
	private void placeTiles(int level)
	{
		GameObject[,] tiles=levelTiles[level];
		int columns=tiles.GetLength(0);
		int rows=tiles.GetLength(1);
		for(int c=0;c<columns;c++)
		{
			for(int r=0;r<rows;r++)
			{
				tiles[c,r].transform.position=new Vector3(origins[level].x+(c-(columns-1)/2.0f)*tileWidths[level]+offsetsX[level],
					origins[level].y+(r-(rows-1)/2.0f)*tileHeights[level]+offsetsY[level],origins[level].z);
			}
		}
	}
}
