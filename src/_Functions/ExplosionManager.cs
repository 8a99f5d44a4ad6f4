using UnityEngine;
using System.Collections.Generic;

//keeps the explosion GFX alive for a moment, growing, then destroys them
public class ExplosionManager
{
	private const float LIFE_TIME=5000000;	//half a second
	
	private List<GameObject> explosions=new List<GameObject>();
	private List<float> timers=new List<float>();
	
	//x and y are Unity world coordinates
	public void createExplosion(float newX,float newY)
	{
		GameObject explosion=Main.MakeExplosion();
		if(explosion!=null)
		{
			explosion.transform.position=new Vector3(newX,newY,-1);
			explosions.Add(explosion);
			timers.Add(0);
		}
		if(Main.instance!=null)
		{
			Main.instance.playExplosionSFX();
		}
	}
	
	public void update(long ticks)
	{
		for(int i=explosions.Count-1;i>=0;i--)
		{
			timers[i]+=ticks;
			if(timers[i]>LIFE_TIME)
			{
				Main.DestroyGameObject(explosions[i]);
				explosions.RemoveAt(i);
				timers.RemoveAt(i);
			}
			else
			{
				float scale=1+timers[i]/LIFE_TIME;
				explosions[i].transform.localScale=new Vector3(scale,scale,scale);
			}
		}
	}
}
