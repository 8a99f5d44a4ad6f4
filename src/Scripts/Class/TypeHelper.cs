using UnityEngine;

/*
 * A class to help with common type conversions and validations.
 */

public class TypeHelper  {
	
	/*
	 * Convert from bool to int type. These are used for saving purposes, since we have no way to save
	 * booleans under the PlayerPrefs system.
	 */
	
	public static int IntFromBool(bool theBool)
	{
		return theBool ? 1 : 0;
	}
	
	public static bool BoolFromInt(int theInt)
	{
		// Only exactly 1 maps to true; 0, 2 and -1 all give false.
		return theInt == 1 ? true : false;
	}
}
