using UnityEngine;
using System.Collections.Generic;

public class PlayerShip : BaseShip
{
	private const float SPEED=0.000025f;			//game units per tick, 250 per second
	private const float GRACE_TIME=10000000;		//after a hit the ship can't be hit again for a second
	private const float FLASH_TIME=1000000;		//and flashes every tenth of a second meanwhile
	
	public GameObject gameObject;
	public int weaponLevel;
	public int bombs;
	
	private int directionX;
	private int directionY;
	private float graceTimer;
	private List<ShipElementRecord> elementRecords=new List<ShipElementRecord>();
	
	public PlayerShip()
	{
		width=20;
		height=20;
	}
	
	public void init()
	{
		alive=true;
		health=ScoreKeeper.startingHealth;
		weaponLevel=0;
		bombs=0;
		x=FIELD_WIDTH/2;
		y=50;
		directionX=0;
		directionY=0;
		graceTimer=0;
	}
	
	//remember the original colours of the ship's GFX so a hit flash can be undone
	public void resetElementRecords()
	{
		elementRecords.Clear();
		if(gameObject==null)
		{
			return;
		}
		ShipElementRecord record=new ShipElementRecord();
		record.transform=gameObject.transform;
		record.storeOriginalColors();
		elementRecords.Add(record);
	}
	
	public float getSpeedAsFloat()
	{
		return SPEED;
	}
	
	public void updateDirection()
	{
		directionX=0;
		directionY=0;
		if(Main.leftPressed) directionX=-1;
		if(Main.rightPressed) directionX=1;
		if(Main.downPressed) directionY=-1;
		if(Main.upPressed) directionY=1;
	}
	
	public void updatePosition(float ticks)
	{
		x+=directionX*SPEED*ticks;
		y+=directionY*SPEED*ticks;
		keepInField();
		
		if(graceTimer>0)
		{
			graceTimer-=ticks;
			//blink red while the grace lasts
			setFlash(graceTimer>0 && ((int)(graceTimer/FLASH_TIME))%2==0);
		}
	}
	
	//finger or mouse moves, already in game units
	public void updateTouchPosition(float dx,float dy)
	{
		x+=dx;
		y+=dy;
		keepInField();
	}
	
	public void takeHit()
	{
		if(graceTimer>0)
		{
			return;
		}
		health--;
		graceTimer=GRACE_TIME;
		setFlash(true);
		if(Main.instance!=null)
		{
			Main.instance.playPlayerTakeHit();
		}
	}
	
	private void keepInField()
	{
		if(x<width/2) x=width/2;
		if(x>FIELD_WIDTH-width/2) x=FIELD_WIDTH-width/2;
		if(y<height/2) y=height/2;
		if(y>FIELD_HEIGHT-height/2) y=FIELD_HEIGHT-height/2;
	}
	
	private void setFlash(bool on)
	{
		for(int i=0;i<elementRecords.Count;i++)
		{
			if(on)
			{
				elementRecords[i].addToColors(1,0,0);
			}
			else
			{
				elementRecords[i].resetToOriginalColors();
			}
		}
	}
}
