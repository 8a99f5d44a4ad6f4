/*
 * Turns polled Unity input axes into one-shot menu events shared through static state. Each call
 * to Update compares every direction and button with its state on the previous call and raises a
 * pending flag only on the change from released to held. Each pressed property hands that flag out
 * once and then clears it. So Update must run once per frame before the properties are read, and
 * whoever reads a property first takes the event. Any mouse movement switches the menus back to
 * pointer mode.
 */
using UnityEngine;

public class MenuInputManager {
	
	/// <summary>
	/// True after any axis or button below is held, and false again once the mouse moves. Menus use
	/// it to decide whether to move the keyboard or controller highlight.
	/// </summary>
	public static bool physicalControlsActive = false;
	
	/// <summary>
	/// Held state from the previous Update, used to detect the frame on which a control goes from
	/// released to held.
	/// </summary>
	private static bool lastUp = false;
	private static bool lastDown = false;
	private static bool lastLeft = false;
	private static bool lastRight = false;
	private static bool lastSelect = false;
	private static bool lastBack = false;
	private static bool lastLeftShoulder = false;
	private static bool lastRightShoulder = false;
	private static bool lastStart = false;
	
	/// <summary>
	/// Set on the frame a control goes from released to held, and kept until the matching pressed
	/// property reads it.
	/// </summary>
	private static bool upPending = false;
	private static bool downPending = false;
	private static bool leftPending = false;
	private static bool rightPending = false;
	private static bool selectPending = false;
	private static bool backPending = false;
	private static bool leftShoulderPending = false;
	private static bool rightShoulderPending = false;
	private static bool startPending = false;
	
	private static Vector2 lastMousePosition;
	
	/// <summary>
	/// Clears the held and pending states together, so a control held across this call raises a new
	/// event on the next Update, and nothing queued earlier is delivered.
	/// </summary>
	public static void ClearStatus() {
		lastUp = false;
		lastDown = false;
		lastLeft = false;
		lastRight = false;
		lastSelect = false;
		lastBack = false;
		lastLeftShoulder = false;
		lastRightShoulder = false;
		lastStart = false;
		
		upPending = false;
		downPending = false;
		leftPending = false;
		rightPending = false;
		selectPending = false;
		backPending = false;
		leftShoulderPending = false;
		rightShoulderPending = false;
		startPending = false;
	}
	
	public static void Update() {
		
		Vector2 currentMousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
		
		// On the first call the stored position is the zero vector, so any pointer away from the
		// origin counts as movement.
		if(currentMousePosition.x != lastMousePosition.x || currentMousePosition.y != lastMousePosition.y) {
			physicalControlsActive = false;
			lastMousePosition.x = currentMousePosition.x;
			lastMousePosition.y= currentMousePosition.y;
		}
			
		
		// The analog axis needs more than 0.3 so that slight stick drift is ignored, while the
		// other two axes trigger on any nonzero value. Holding right keeps lastRight true, so only
		// one rightPending is raised until it is released.
		if(Input.GetAxis("Win Joy A Horizontal") > 0.3
			|| Input.GetAxis("Win Joy D Horizontal") > 0.0f
			|| Input.GetAxis("Horizontal") > 0.0f
			){
			physicalControlsActive = true;
			if(lastRight == false)
				rightPending = true;
			lastRight = true;
		}
		else{
			lastRight = false;
		}
		
		
		if(Input.GetAxis("Win Joy A Horizontal") < -0.3
			|| Input.GetAxis("Win Joy D Horizontal") < 0.0f
			|| Input.GetAxis("Horizontal") < 0.0f
			){
			physicalControlsActive = true;
			if(lastLeft == false)
				leftPending = true;
			lastLeft = true;
		}
		else{
			lastLeft = false;
		}
		
		
		// Up takes the analog vertical axis below -0.3 but the other two vertical axes above 0, so
		// the two kinds of input use opposite signs for up.
		if(Input.GetAxis("Win Joy A Vertical") < -0.3
			|| Input.GetAxis("Win Joy D Vertical") > 0.0f
			|| Input.GetAxis("Vertical") > 0.0f
			){
			physicalControlsActive = true;
			if(lastUp == false)
				upPending = true;
			lastUp = true;
		}
		else{
			lastUp = false;
		}
		
		
		if(Input.GetAxis("Win Joy A Vertical") > 0.3
			|| Input.GetAxis("Win Joy D Vertical") < 0.0f
			|| Input.GetAxis("Vertical") < 0.0f
			){
			physicalControlsActive = true;
			if(lastDown == false)
				downPending = true;
			lastDown = true;
		}
		else{
			lastDown = false;
		}
		
		// Select_Game action captured from mouse left click and A button from controllers (unspecified type of controller).
		if(Input.GetAxis("Fire1") > 0.0f || Input.GetAxis("Mac OS X Keyboard Fire") > 0.0f
			|| Input.GetAxis("Win Joy A Button") > 0.0f){
			physicalControlsActive = true;
			if(lastSelect == false)
				selectPending = true;
			lastSelect = true;
		}
		else{
			lastSelect = false;
		}
		
		
		// Start has a single source axis; it is tracked the same way as the other buttons.
		if(Input.GetAxis("Fire3") > 0.0f){
			physicalControlsActive = true;
			if(lastStart == false)
				startPending = true;
			lastStart = true;
		}
		else{
			lastStart = false;
		}
		
		
		// Back_Game action captured from mouse right click and B button from controllers (unspecified type of controller).
		if(Input.GetAxis("Back") > 0.0f || Input.GetAxis("Win Joy B Button") > 0.0f){
			physicalControlsActive = true;
			if(lastBack == false)
				backPending = true;
			lastBack = true;
		}
		else{
			lastBack = false;
		}
		
		
	}

	
	/// <summary>
	/// Reading this returns the pending flag and clears it, so a second read in the same frame
	/// returns false.
	/// </summary>
	public static bool downPressed {
		get {
			bool temp = downPending;
			downPending = false;
			return temp;
		}
	}
		
	public static bool upPressed {
		get {
			bool temp = upPending;
			upPending = false;
			return temp;
		}
	}
	
	public static bool leftPressed {
		get {
			bool temp = leftPending;
			leftPending = false;
			return temp;
		}
	}
	
	public static bool rightPressed {
		get {
			bool temp = rightPending;
			rightPending = false;
			return temp;
		}
	}
	
	public static bool selectPressed {
		get {
			bool temp = selectPending;
			selectPending = false;
			return temp;
		}
	}
	
	public static bool backPressed {
		get {
			bool temp = backPending;
			backPending = false;
			return temp;
		}
	}
	
	public static bool startPressed {
		get {
			bool temp = startPending;
			startPending = false;
			return temp;
		}
	}

}
