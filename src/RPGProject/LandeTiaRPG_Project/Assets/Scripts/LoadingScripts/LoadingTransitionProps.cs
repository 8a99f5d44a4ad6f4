using UnityEngine;

/*
 * Where the parts of the loading doors are: the current rect of each part, and where it sits when the
 * doors are open (hidden) and closed (showing). LoadingTransitionManager works them all out.
 */

public class LoadingTransitionProps {
	public Rect upperDoorRect;
	public Rect upperDoorHiddenRect;
	public Rect upperDoorShowingRect;
	
	public Rect lowerDoorRect;
	public Rect lowerDoorHiddenRect;
	public Rect lowerDoorShowingRect;
	
	public Rect upperStripRect;
	public Rect upperStripHiddenRect;
	public Rect upperStripShowingRect;
	
	public Rect lowerStripRect;
	public Rect lowerStripHiddenRect;
	public Rect lowerStripShowingRect;
	
	public Rect upperDoorSignageRect;
	public Rect upperDoorSignageHiddenRect;
	public Rect upperDoorSignageShowingRect;
	
	public Rect lowerDoorSignageRect;
	public Rect lowerDoorSignageHiddenRect;
	public Rect lowerDoorSignageShowingRect;
}
