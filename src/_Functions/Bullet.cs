using UnityEngine;

//player and enemy bullets; direction is in radians, counter-clockwise, straight up the screen is PI/2
public class Bullet : BaseShip
{
	private const float PLAYER_SPEED=0.00004f;	//game units per tick, 400 per second
	private const float ENEMY_SPEED=0.000015f;	//enemy bullets are pointed by their ship and travel slower
	private const float OFF_FIELD_MARGIN=0;
	
	public float direction;
	public int serial;		//counts the bullet's lives, so a ship can tell its own bullet from a reissued one
	private float speed;
	
	public Bullet()
	{
		width=8;
		height=8;
	}
	
	public void init()
	{
		alive=true;
		health=1;
		serial++;
		direction=Mathf.PI/2;
		speed=PLAYER_SPEED;
	}
	
	//aim from where the bullet is now at the target, then turn by offset
	public void setTarget(float targetX,float targetY,float offset)
	{
		setDirection((float)System.Math.Atan2(targetY-y,targetX-x)+offset);
	}
	
	public void setDirection(float newDirection)
	{
		direction=newDirection;
		speed=ENEMY_SPEED;
	}
	
	public void updatePosition(float ticks)
	{
		x+=(float)System.Math.Cos(direction)*speed*ticks;
		y+=(float)System.Math.Sin(direction)*speed*ticks;
		//spent once it leaves the field, Main recycles it
		if(isOffField(x,y,OFF_FIELD_MARGIN))
		{
			health=0;
		}
	}
}
