using UnityEngine;
using System.Collections.Generic;

//runs an area's list of waves, then the WARNING flash and the boss; the area managers only fill the list
public class WaveManager
{
	//formations
	protected const int LINE=0;			//side by side across the field
	protected const int VEE=1;			//a V pointing down, leader in the middle
	protected const int COLUMN_LEFT=2;	//one behind the other on the left
	protected const int COLUMN_RIGHT=3;	//one behind the other on the right
	
	//paths
	protected const int STRAIGHT=0;		//straight down
	protected const int WEAVE=1;		//down, weaving
	protected const int SWEEP=2;		//down and across to the other side
	
	//fire patterns
	protected const int NONE=EnemyShip.FIRE_NONE;
	protected const int AIMED=EnemyShip.FIRE_AIMED;
	protected const int FAN=EnemyShip.FIRE_FAN;
	protected const int RING=EnemyShip.FIRE_RING;
	
	private const float TICKS_PER_SECOND=10000000;
	private const float ENTRY_Y=330;
	private const float OFF_FIELD_MARGIN=40;
	private const float BOSS_DELAY=100000000;		//ten seconds at most after the last wave before the boss warning
	private const int BOSS_TYPE=4;
	private const int BOSS_HEALTH=200;
	
	//per enemy type: speed down the screen in game units per tick, health, and seconds between shots
	private static float[] typeSpeeds={0.000006f,0.000009f,0.000007f,0.000005f,0.000004f};
	private static int[] typeHealths={3,2,4,6,10};
	private static float[] fireIntervals={0,2.0f,2.5f,3.0f};
	
	private const int STAGE_WAVES=0;
	private const int STAGE_WARNING=1;
	private const int STAGE_BOSS=2;
	
	protected class Wave
	{
		public float time;		//seconds after the enemies start
		public int type;
		public int count;
		public int formation;
		public int path;
		public int fire;
	}
	
	public int Difficulty;		//waves launched so far; Main drops a weapon upgrade as it passes 4, 8, 12 and 16
	
	protected List<Wave> waves=new List<Wave>();
	private List<EnemyShip> ships=new List<EnemyShip>();
	private float levelTimer;
	private int nextWave;
	private int stage;
	private EnemyShip boss;
	
	protected void addWave(float time,int type,int count,int formation,int path,int fire)
	{
		Wave wave=new Wave();
		wave.time=time;
		wave.type=type;
		wave.count=count;
		wave.formation=formation;
		wave.path=path;
		wave.fire=fire;
		waves.Add(wave);
	}
	
	//called by Main once a frame after the opening delay until the game is over
	public void update(long ticks)
	{
		//an area without a wave list stays quiet (Main loads no ships for it)
		if(waves.Count==0)
		{
			return;
		}
		levelTimer+=ticks;
		
		//forget ships Main has killed or we retired; their slots may be handed out again
		for(int i=ships.Count-1;i>=0;i--)
		{
			if(!ships[i].alive)
			{
				ships.RemoveAt(i);
			}
		}
		
		while(nextWave<waves.Count && levelTimer>=waves[nextWave].time*TICKS_PER_SECOND)
		{
			launchWave(waves[nextWave]);
			nextWave++;
			Difficulty++;
		}
		
		for(int i=ships.Count-1;i>=0;i--)
		{
			EnemyShip ship=ships[i];
			ship.updatePosition(ticks);
			if(!ship.getBossStatus() && ship.y<ENTRY_Y && BaseShip.isOffField(ship.x,ship.y,OFF_FIELD_MARGIN))
			{
				ship.alive=false;
				ship.die();
				ship.gameObject.SetActiveRecursively(false);
				ships.RemoveAt(i);
			}
		}
		
		switch(stage)
		{
			case STAGE_WAVES:
				if(nextWave>=waves.Count && (ships.Count==0 || levelTimer>waves[waves.Count-1].time*TICKS_PER_SECOND+BOSS_DELAY))
				{
					Main.instance.startWarningFlash();
					stage=STAGE_WARNING;
				}
				break;
			case STAGE_WARNING:
				if(!Main.instance.warningFinished)
				{
					Main.instance.updateWarningFlash(ticks);
				}
				else
				{
					spawnBoss();
				}
				break;
		}
	}
	
	private void launchWave(Wave wave)
	{
		for(int i=0;i<wave.count;i++)
		{
			EnemyShip ship=Main.instance.allocateEnemyShip(wave.type);
			if(ship==null)
			{
				return;
			}
			switch(wave.formation)
			{
				case LINE:
					ship.x=BaseShip.FIELD_WIDTH*(i+1)/(wave.count+1);
					ship.y=ENTRY_Y;
					break;
				case VEE:
					ship.x=BaseShip.FIELD_WIDTH/2+(i%2==0?1:-1)*((i+1)/2)*40;
					ship.y=ENTRY_Y+((i+1)/2)*25;
					break;
				case COLUMN_LEFT:
					ship.x=100;
					ship.y=ENTRY_Y+i*40;
					break;
				case COLUMN_RIGHT:
					ship.x=300;
					ship.y=ENTRY_Y+i*40;
					break;
			}
			ship.velocityY=-typeSpeeds[wave.type];
			ship.path=EnemyShip.PATH_STRAIGHT;
			if(wave.path==WEAVE)
			{
				ship.path=EnemyShip.PATH_SINE;
			}
			else if(wave.path==SWEEP)
			{
				//head for the other side of the field
				ship.velocityX=(ship.x<BaseShip.FIELD_WIDTH/2?1:-1)*typeSpeeds[wave.type]*0.6f;
			}
			//health and fire rate grow with the zone
			ship.health=typeHealths[wave.type]*(2+ScoreKeeper.difficultyLevel)/2;
			ship.maxHealth=ship.health;
			ship.firePattern=wave.fire;
			ship.bulletTimerType=(wave.fire==FAN || wave.fire==RING)?EnemyShip.CUSTOM:EnemyShip.LEGACY;
			ship.fireInterval=fireIntervals[wave.fire]*TICKS_PER_SECOND*4/(4+ScoreKeeper.difficultyLevel);
			ship.fireTimer=-i*TICKS_PER_SECOND/4;	//so a wave doesn't fire all at once
			ship.updatePosition(0);
			ships.Add(ship);
		}
	}
	
	private void spawnBoss()
	{
		if(boss!=null)
		{
			return;
		}
		boss=Main.instance.allocateEnemyShip(BOSS_TYPE);
		if(boss==null)
		{
			return;	//no free ship this frame, try again on the next
		}
		boss.x=BaseShip.FIELD_WIDTH/2;
		boss.y=BaseShip.FIELD_HEIGHT+60;
		boss.makeBoss(BOSS_HEALTH*(2+ScoreKeeper.difficultyLevel)/2);
		boss.updatePosition(0);
		ships.Add(boss);
		stage=STAGE_BOSS;
	}
}
