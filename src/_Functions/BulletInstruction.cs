//one bullet an enemy ship wants released this frame, read by Main when the ship's timer type is CUSTOM
public class BulletInstruction
{
	public bool convertToCoin;	//small bullet that turns into a coin when its ship dies, otherwise a large bullet
	public float xOffset;
	public float yOffset;
	public bool aimAtPlayer;
	public float direction;		//radians; added to the aim when aimAtPlayer, otherwise the travel direction itself
	
	public void set(bool newConvertToCoin,float newXOffset,float newYOffset,bool newAimAtPlayer,float newDirection)
	{
		convertToCoin=newConvertToCoin;
		xOffset=newXOffset;
		yOffset=newYOffset;
		aimAtPlayer=newAimAtPlayer;
		direction=newDirection;
	}
}
