//City: fighters in columns down the streets, cars and rings in the traffic
public class WaveManagerCity : WaveManager
{
	public WaveManagerCity()
	{
		//seconds, type, count, formation, path, fire
		addWave(0,0,4,COLUMN_LEFT,STRAIGHT,NONE);
		addWave(3,0,4,COLUMN_RIGHT,STRAIGHT,NONE);
		addWave(7,1,5,VEE,STRAIGHT,AIMED);
		addWave(11,2,3,LINE,WEAVE,FAN);
		addWave(15,0,6,COLUMN_LEFT,SWEEP,AIMED);
		addWave(18,0,6,COLUMN_RIGHT,SWEEP,AIMED);
		addWave(22,3,3,LINE,STRAIGHT,RING);
		addWave(27,1,7,VEE,WEAVE,AIMED);
		addWave(32,2,4,LINE,STRAIGHT,FAN);
		addWave(37,4,1,LINE,STRAIGHT,RING);
		addWave(42,0,8,VEE,STRAIGHT,AIMED);
		addWave(47,3,2,COLUMN_LEFT,WEAVE,RING);
		addWave(50,3,2,COLUMN_RIGHT,WEAVE,RING);
		addWave(55,2,5,VEE,WEAVE,FAN);
		addWave(60,4,2,LINE,STRAIGHT,RING);
	}
}
