//a message that drifts up the screen from where something was scored, then goes
public class RisingReadout
{
	private const float RISE_SPEED=0.000004f;	//game units per tick, 40 per second
	private const float LIFE_TIME=10000000;		//one second
	
	public float x;
	public float y;
	public bool alive;
	public string message;
	private float timer;
	
	public void init(float newX,float newY,string newMessage)
	{
		x=newX;
		y=newY;
		message=newMessage;
		timer=0;
		alive=true;
	}
	
	public void update(long ticks)
	{
		if(!alive)
		{
			return;
		}
		y+=RISE_SPEED*ticks;
		timer+=ticks;
		if(timer>LIFE_TIME)
		{
			alive=false;
		}
	}
	
	public float getGUIX()
	{
		return BaseShip.toGUIX(x);
	}
	
	public float getGUIY()
	{
		return BaseShip.toGUIY(y);
	}
}
