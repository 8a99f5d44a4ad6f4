//Ocean: long weaving lines over the water, the wolves last
public class WaveManagerOcean : WaveManager
{
	public WaveManagerOcean()
	{
		//seconds, type, count, formation, path, fire
		addWave(0,0,6,LINE,WEAVE,NONE);
		addWave(5,1,5,VEE,STRAIGHT,AIMED);
		addWave(9,2,3,LINE,WEAVE,FAN);
		addWave(13,0,5,COLUMN_RIGHT,SWEEP,AIMED);
		addWave(16,0,5,COLUMN_LEFT,SWEEP,AIMED);
		addWave(20,3,2,LINE,STRAIGHT,RING);
		addWave(25,1,7,LINE,WEAVE,AIMED);
		addWave(30,2,4,VEE,STRAIGHT,FAN);
		addWave(35,4,1,LINE,WEAVE,RING);
		addWave(40,0,8,VEE,WEAVE,AIMED);
		addWave(45,3,3,LINE,STRAIGHT,FAN);
		addWave(50,1,6,COLUMN_LEFT,WEAVE,AIMED);
		addWave(53,1,6,COLUMN_RIGHT,WEAVE,AIMED);
		addWave(58,4,2,LINE,STRAIGHT,RING);
	}
}
