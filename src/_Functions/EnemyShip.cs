using UnityEngine;
using System.Collections.Generic;

public class EnemyShip : BaseShip
{
	//bullet timer types: LEGACY releases one coin bullet aimed at the player, CUSTOM fills pendingBulletInstructions
	public const int LEGACY=0;
	public const int CUSTOM=1;
	
	//fire patterns
	public const int FIRE_NONE=0;
	public const int FIRE_AIMED=1;		//one coin bullet at the player (LEGACY)
	public const int FIRE_FAN=2;		//three coin bullets fanned at the player
	public const int FIRE_RING=3;		//eight large bullets all round
	public const int FIRE_BOSS=4;		//the boss takes turns: a fan of five, a ring of twelve, twin streams
	
	//paths
	public const int PATH_STRAIGHT=0;	//fly with the velocity
	public const int PATH_SINE=1;		//fly with the velocity weaving left and right
	public const int PATH_BOSS=2;		//come down to the top of the field and sway there
	
	private const float BOSS_STATION_Y=235;
	private const float BOSS_SWAY_TIME=80000000;		//eight seconds from one side and back
	private const float BOSS_DEATH_TIME=30000000;		//three seconds of explosions
	private const float HIT_FLASH_TIME=500000;
	private const int MAX_PENDING_BULLETS=16;
	
	public GameObject gameObject;
	public int type;
	public int maxHealth;
	public bool invincible;
	
	public int bulletTimerType;
	public bool bulletReleasePending;
	public int numBulletsPending;
	public BulletInstruction[] pendingBulletInstructions;
	public List<Bullet> bulletList=new List<Bullet>();
	public int totalBullets;
	private List<int> bulletSerials=new List<int>();
	
	public bool bossDying;
	public bool bossDeathFinished;
	private bool isBoss;
	private float bossDeathTimer;
	
	public int path;
	public float velocityX;
	public float velocityY;
	private float pathTimer;
	
	public int firePattern;
	public float fireInterval;
	public float fireTimer;
	private int bossVolley;
	
	private float hitFlashTimer;
	private ShipElementRecord elementRecord;
	
	public EnemyShip()
	{
		pendingBulletInstructions=new BulletInstruction[MAX_PENDING_BULLETS];
		for(int i=0;i<MAX_PENDING_BULLETS;i++)
		{
			pendingBulletInstructions[i]=new BulletInstruction();
		}
	}
	
	//called on every allocation, new or recycled
	public void init()
	{
		alive=true;
		width=30;
		height=24;
		health=1;
		maxHealth=1;
		invincible=false;
		isBoss=false;
		bossDying=false;
		bossDeathFinished=false;
		bossDeathTimer=0;
		bulletTimerType=LEGACY;
		bulletReleasePending=false;
		numBulletsPending=0;
		bulletList.Clear();
		bulletSerials.Clear();
		totalBullets=0;
		path=PATH_STRAIGHT;
		velocityX=0;
		velocityY=0;
		pathTimer=0;
		firePattern=FIRE_NONE;
		fireInterval=0;
		fireTimer=0;
		bossVolley=0;
		hitFlashTimer=0;
	}
	
	public void setGameObject(GameObject newGameObject)
	{
		gameObject=newGameObject;
		gameObject.SetActiveRecursively(true);
		elementRecord=new ShipElementRecord();
		elementRecord.transform=gameObject.transform;
		elementRecord.storeOriginalColors();
	}
	
	public void resetColor()
	{
		if(elementRecord!=null)
		{
			elementRecord.resetToOriginalColors();
		}
	}
	
	public bool getBossStatus()
	{
		return isBoss;
	}
	
	//the boss is big, enters invincible and fights until Main sees it die
	public void makeBoss(int newHealth)
	{
		isBoss=true;
		width=120;
		height=60;
		health=newHealth;
		maxHealth=newHealth;
		path=PATH_BOSS;
		velocityX=0;
		velocityY=-0.000006f;
		bulletTimerType=CUSTOM;
		firePattern=FIRE_BOSS;
		fireInterval=12000000;
		invincible=true;
	}
	
	public float getGUIX()
	{
		//Main draws the health bar a twentieth of the screen height right of this, a tenth wide: centred under the ship
		return toGUIX(x)-Screen.height*0.1f;
	}
	
	public float getGUIY()
	{
		return toGUIY(y-height/2);
	}
	
	public void updatePosition(float ticks)
	{
		float lastPathTimer=pathTimer;
		pathTimer+=ticks;
		switch(path)
		{
			case PATH_STRAIGHT:
				x+=velocityX*ticks;
				y+=velocityY*ticks;
				break;
			case PATH_SINE:
				//weave 40 either side of the straight line, once every three seconds
				x+=velocityX*ticks+40*(float)(System.Math.Sin(pathTimer*2*System.Math.PI/30000000)-System.Math.Sin(lastPathTimer*2*System.Math.PI/30000000));
				y+=velocityY*ticks;
				break;
			case PATH_BOSS:
				if(y>BOSS_STATION_Y)
				{
					y+=velocityY*ticks;
					pathTimer=0;
				}
				else
				{
					invincible=false;
					x=FIELD_WIDTH/2+110*(float)System.Math.Sin(pathTimer*2*System.Math.PI/BOSS_SWAY_TIME);
				}
				break;
		}
		if(gameObject!=null)
		{
			gameObject.transform.position=new Vector3(getUnityX(),getUnityY(),0);
		}
	}
	
	public void updateBullets(long ticks)
	{
		pruneBulletList();
		
		if(hitFlashTimer>0)
		{
			hitFlashTimer-=ticks;
			if(hitFlashTimer<=0)
			{
				resetColor();
			}
		}
		
		//hold fire until on the field
		if(firePattern==FIRE_NONE || fireInterval<=0 || isOffField(x,y,0))
		{
			return;
		}
		fireTimer+=ticks;
		if(fireTimer<fireInterval)
		{
			return;
		}
		fireTimer-=fireInterval;
		bulletReleasePending=true;
		numBulletsPending=0;
		int i;
		switch(firePattern)
		{
			case FIRE_FAN:
				for(i=-1;i<=1;i++)
				{
					addInstruction(true,0,0,true,i*Mathf.PI/10);
				}
				break;
			case FIRE_RING:
				for(i=0;i<8;i++)
				{
					addInstruction(false,0,0,false,i*Mathf.PI/4);
				}
				break;
			case FIRE_BOSS:
				switch(bossVolley%3)
				{
					case 0:
						for(i=-2;i<=2;i++)
						{
							addInstruction(true,0,0,true,i*Mathf.PI/12);
						}
						break;
					case 1:
						for(i=0;i<12;i++)
						{
							addInstruction(false,0,0,false,i*Mathf.PI/6);
						}
						break;
					case 2:
						for(i=0;i<3;i++)
						{
							addInstruction(false,-45,-i*15,false,-Mathf.PI/2);
							addInstruction(false,45,-i*15,false,-Mathf.PI/2);
						}
						break;
				}
				bossVolley++;
				break;
		}
	}
	
	private void addInstruction(bool convertToCoin,float xOffset,float yOffset,bool aimAtPlayer,float direction)
	{
		pendingBulletInstructions[numBulletsPending].set(convertToCoin,xOffset,yOffset,aimAtPlayer,direction);
		numBulletsPending++;
	}
	
	//coin bullets turn into coins when this ship dies
	public void addBulletToList(Bullet bullet)
	{
		bulletList.Add(bullet);
		bulletSerials.Add(bullet.serial);
		totalBullets=bulletList.Count;
	}
	
	//forget bullets that were spent, including ones Main has since handed out again to another ship
	private void pruneBulletList()
	{
		for(int i=bulletList.Count-1;i>=0;i--)
		{
			if(!bulletList[i].alive || bulletList[i].health<=0 || bulletList[i].serial!=bulletSerials[i])
			{
				bulletList.RemoveAt(i);
				bulletSerials.RemoveAt(i);
			}
		}
		totalBullets=bulletList.Count;
	}
	
	//Main scores the hit; death is Main's business once health runs out
	public void takeHit(Bullet bullet)
	{
		if(invincible)
		{
			return;
		}
		health--;
		if(elementRecord!=null)
		{
			elementRecord.addToColors(1,1,1);
		}
		hitFlashTimer=HIT_FLASH_TIME;
	}
	
	public void startBossDying()
	{
		bossDying=true;
		bossDeathTimer=0;
		pruneBulletList();
	}
	
	public void updateBossDeath(long ticks)
	{
		bossDeathTimer+=ticks;
		if(bossDeathTimer>BOSS_DEATH_TIME)
		{
			bossDeathFinished=true;
		}
	}
	
	//Main reads bulletList after this, so it is kept
	public void die()
	{
		pruneBulletList();
		hitFlashTimer=0;
		resetColor();
	}
}
