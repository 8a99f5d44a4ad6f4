using UnityEngine;

/*
 * The six buttons along the bottom of the RPG scene: 0..2 the left column, 3..5 the right one.
 * A new set starts hidden, off the sides of the screen, ready to slide in.
 */
public class RPGButtonSet
{
	public const int TOTAL_BUTTONS = 6;
	
	public RPGButton[] buttons;
	
	//Action code for the back input. 25 means back does nothing.
	public int backCode = 25;
	
	public RPGButtonSet()
	{
		buttons = new RPGButton[TOTAL_BUTTONS];
		
		for(int i=0; i<TOTAL_BUTTONS; i++)
		{
			buttons[i] = new RPGButton();
		}
		
		hide();
	}
	
	public void hide()
	{
		for(int i=0; i<TOTAL_BUTTONS; i++)
		{
			buttons[i].x = ScreenFitter.getInstance().rpgButtonHiddenXs[i];
			buttons[i].y = ScreenFitter.getInstance().rpgButtonHiddenYs[i];
		}
	}
	
	public void setButton(int slot, string caption, int actionCode, int actionArg)
	{
		buttons[slot].caption = caption;
		buttons[slot].actionCode = actionCode;
		buttons[slot].actionArg = actionArg;
		buttons[slot].visible = true;
	}
}
