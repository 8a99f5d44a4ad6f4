using UnityEngine;

//the common base of the player, the enemies, the bullets and the power ups: a box in the game field with hash buckets
//the game field is 400 wide and 300 high, +y is up the screen, x and y are the centre of the box
public class BaseShip
{
	public const float FIELD_WIDTH=400;
	public const float FIELD_HEIGHT=300;
	
	//the field is cut into a 10x10 grid of cells 40 wide and 30 high
	public const int MAX_HASH_BUCKETS=100;
	private const int HASH_COLUMNS=10;
	private const int HASH_ROWS=10;
	
	//game units per Unity unit; the camera shows 20x15 Unity units centred on the origin
	private const float UNITS_PER_UNITY_UNIT=20;
	
	public float x;
	public float y;
	public float width;
	public float height;
	public bool alive;
	public int health;
	
	public int topLeftHash;
	public int topRightHash;
	public int bottomLeftHash;
	public int bottomRightHash;
	
	public float getUnityX()
	{
		return toUnityX(x);
	}
	
	public float getUnityY()
	{
		return toUnityY(y);
	}
	
	public static float toUnityX(float gameX)
	{
		return (gameX-FIELD_WIDTH/2)/UNITS_PER_UNITY_UNIT;
	}
	
	public static float toUnityY(float gameY)
	{
		return (gameY-FIELD_HEIGHT/2)/UNITS_PER_UNITY_UNIT;
	}
	
	//the field fills the screen's height and sits in the middle of its width
	public static float toGUIX(float gameX)
	{
		return (Screen.width-Screen.height*FIELD_WIDTH/FIELD_HEIGHT)/2+gameX*Screen.height/FIELD_HEIGHT;
	}
	
	public static float toGUIY(float gameY)
	{
		return Screen.height-gameY*Screen.height/FIELD_HEIGHT;
	}
	
	public static bool isOffField(float gameX,float gameY,float margin)
	{
		return gameX<-margin || gameX>FIELD_WIDTH+margin || gameY<-margin || gameY>FIELD_HEIGHT+margin;
	}
	
	//the bucket of a point, anything outside the field goes into the nearest edge bucket
	public static int getHash(float gameX,float gameY)
	{
		int column=(int)(gameX/(FIELD_WIDTH/HASH_COLUMNS));
		int row=(int)(gameY/(FIELD_HEIGHT/HASH_ROWS));
		if(gameX<0) column=0;
		if(gameY<0) row=0;
		if(column>=HASH_COLUMNS) column=HASH_COLUMNS-1;
		if(row>=HASH_ROWS) row=HASH_ROWS-1;
		return row*HASH_COLUMNS+column;
	}
	
	public void updateHashes()
	{
		topLeftHash=getHash(x-width/2,y+height/2);
		topRightHash=getHash(x+width/2,y+height/2);
		bottomLeftHash=getHash(x-width/2,y-height/2);
		bottomRightHash=getHash(x+width/2,y-height/2);
	}
	
	//bounding box overlap; spent or dead objects hit nothing
	public bool hitTest(BaseShip other)
	{
		if(other==null || !alive || !other.alive || health<=0 || other.health<=0)
		{
			return false;
		}
		return System.Math.Abs(x-other.x)*2<width+other.width && System.Math.Abs(y-other.y)*2<height+other.height;
	}
}
