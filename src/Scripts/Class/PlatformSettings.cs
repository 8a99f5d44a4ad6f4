using UnityEngine;

/*
 * Which build this is. This one is the keyboard and mouse (web) build, not the OUYA one.
 */

public class PlatformSettings {
	
	//Targets
	public const int WEB = 0;
	
	public static int TARGET = WEB;
	
	public static bool FOR_OUYA = false;
}
