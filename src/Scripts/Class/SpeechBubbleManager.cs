using System.Collections.Generic;
using UnityEngine;

/*
 * 	This class keeps all the collections of info required for someone to create a "speech bubble" - all you need to do
 * 	is call the init function, and specify size parameters. This will work out roughly what you are dealing with and set
 * 	it all up for you!
 */

public class SpeechBubbleManager {
	
	/// <summary>
	/// Must be in the same units as the timeElapsed passed to UpdateCurrentLineSet.
	/// </summary>
	public static float timeBetweenSpeechBubbleLetters = 100000f;
	
	//This holds the available templates for creating speech bubbles with
	public static SpeechBubbleLayoutRecord[] bubbleTemplates;
	//This holds the bubbles that are using the layouts above so we can refresh them
	private static List<SpeechBubbleLayoutRecord> registeredBubbles = new List<SpeechBubbleLayoutRecord>();
	
	public static void RegisterSpeechBubble(SpeechBubbleLayoutRecord newBubble)
	{
		registeredBubbles.Add(newBubble);
	}
	
	public static void init(float lineHeight, float heightToWidth, int maxLines, float bubbleCentreX, float bubbleCentreY)
	{
		//Layout the bubble templates:
		bubbleTemplates = new SpeechBubbleLayoutRecord[maxLines];
		
		for (int i = 0; i < maxLines; i++) {
			// Template i has i lines, so index 0 is empty. The average character width is taken as
			// half the line height.
			bubbleTemplates[i] = new SpeechBubbleLayoutRecord(i, lineHeight, heightToWidth, lineHeight * 0.5f, lineHeight, lineHeight, bubbleCentreX, bubbleCentreY);
		}
		
		//Refresh each of the created speech bubbles now:
		for (int i = 0; i < registeredBubbles.Count; i++) {
			// Calling init again rebuilds the templates and lays out every bubble made from text
			// again.
			registeredBubbles[i].RefreshLayout();
		}
	}
}
