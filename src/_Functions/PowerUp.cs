using UnityEngine;

//coins, health, weapon upgrades, bombs and loot sacks all drift down the screen until picked up or lost
public class PowerUp : BaseShip
{
	private const float DRIFT_SPEED=0.000004f;	//game units per tick, 40 per second
	private const float OFF_FIELD_MARGIN=20;
	
	public PowerUp()
	{
		width=24;
		height=24;
	}
	
	public void init()
	{
		alive=true;
		health=1;
	}
	
	public void updatePosition(float ticks)
	{
		y-=DRIFT_SPEED*ticks;
		//gone once it leaves the field, Main frees the slot
		if(isOffField(x,y,OFF_FIELD_MARGIN))
		{
			health=0;
		}
	}
}
