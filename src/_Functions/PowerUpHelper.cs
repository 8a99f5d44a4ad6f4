/*
 * Puts a power up at a game position, reusing the first dead slot of the parallel power up and GFX
 * arrays, or else adding one while total is below max; with the pool full, nothing spawns.
 */
using UnityEngine;

public class PowerUpHelper
{
	//reuse the first free power up of the pool, or add one while the pool has room
	public static void SpawnPowerUp(float newX,float newY,PowerUp[] powerUps,GameObject[] powerUpGFX,string prefabName,ref int total,int max)
	{
		for(int i=0;i<total;i++)
		{
			if(!powerUps[i].alive)
			{
				powerUps[i].init();
				powerUps[i].x=newX;
				powerUps[i].y=newY;
				powerUpGFX[i].SetActiveRecursively(true);
				powerUpGFX[i].transform.position=new Vector3(powerUps[i].getUnityX(),powerUps[i].getUnityY(),0);
				return;
			}
		}
		// Both arrays need room for max entries; total is passed by ref so the caller's count
		// grows with the pool.
		if(total<max)
		{
			powerUps[total]=new PowerUp();
			powerUps[total].init();
			powerUps[total].x=newX;
			powerUps[total].y=newY;
			powerUpGFX[total]=Object.Instantiate(Resources.Load(prefabName)) as GameObject;
			powerUpGFX[total].SetActiveRecursively(true);
			powerUpGFX[total].transform.position=new Vector3(powerUps[total].getUnityX(),powerUps[total].getUnityY(),0);
			total++;
		}
	}
}
