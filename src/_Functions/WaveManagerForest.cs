//Forest: insects and pterodactyls first, the big guns towards the end
public class WaveManagerForest : WaveManager
{
	public WaveManagerForest()
	{
		//seconds, type, count, formation, path, fire
		addWave(0,1,5,LINE,STRAIGHT,NONE);
		addWave(4,0,4,VEE,STRAIGHT,AIMED);
		addWave(8,1,5,COLUMN_LEFT,WEAVE,NONE);
		addWave(12,1,5,COLUMN_RIGHT,WEAVE,NONE);
		addWave(16,2,3,LINE,STRAIGHT,FAN);
		addWave(20,0,6,VEE,WEAVE,AIMED);
		addWave(24,1,6,COLUMN_LEFT,SWEEP,NONE);
		addWave(26,1,6,COLUMN_RIGHT,SWEEP,NONE);
		addWave(30,3,2,LINE,STRAIGHT,RING);
		addWave(34,2,4,VEE,WEAVE,FAN);
		addWave(38,0,5,LINE,WEAVE,AIMED);
		addWave(42,4,1,LINE,STRAIGHT,RING);
		addWave(46,1,8,VEE,STRAIGHT,AIMED);
		addWave(50,3,3,LINE,WEAVE,FAN);
		addWave(54,2,5,COLUMN_LEFT,SWEEP,AIMED);
		addWave(58,4,2,LINE,STRAIGHT,RING);
	}
}
