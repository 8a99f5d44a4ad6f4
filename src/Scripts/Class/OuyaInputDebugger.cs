using UnityEngine;

/*
 * Debug overlay for controller input. When switched on, the title screen calls Update and shows
 * lastInputString, which lists every input being held.
 */

public class OuyaInputDebugger {
	
	public static bool on = false;
	
	public static string lastInputString = string.Empty;
	
	//The inputs the menus and the game listen to
	private static string[] inputNames = {
		"Horizontal", "Vertical",
		"Win Joy A Horizontal", "Win Joy A Vertical", "Win Joy D Horizontal", "Win Joy D Vertical",
		"Fire1", "Fire2", "Fire3", "Mac OS X Keyboard Fire",
		"Mac Joy A Button", "Win Joy A Button", "Win Joy B Button", "Back", "Pause"
	};
	
	public static void Update()
	{
		string held = string.Empty;
		
		for (int i = 0; i < inputNames.Length; i++) {
			float value = Input.GetAxis(inputNames[i]);
			
			if (value != 0.0f) {
				if (held.Length > 0) {
					held += ", ";
				}
				held += inputNames[i] + " " + value.ToString("0.00");
			}
		}
		
		//Keep showing the last input until there is a new one
		if (held.Length > 0) {
			lastInputString = held;
		}
	}
}
