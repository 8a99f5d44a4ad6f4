using UnityEngine;

/*
 * Fades a black veil over the scene. fadeIn takes the veil away as the scene starts, fadeOut brings it
 * down and then loads the next level. Call update every frame with the ticks elapsed, and draw a
 * full screen label with veilStyle while veilAlpha is above zero.
 */

public class SceneFadeManager {
	
	private const int NOT_FADING = 0;
	private const int FADING_IN = 1;
	private const int FADING_OUT = 2;
	
	//How opaque the veil is, 0 to 1
	public float veilAlpha = 0.0f;
	public GUIStyle veilStyle;
	
	private Texture2D veilTexture;
	
	private int fadeState = NOT_FADING;
	//All time units = ticks
	private float fadeTime;
	private string nextLevel;
	
	public SceneFadeManager()
	{
		veilTexture = new Texture2D(1,1);
		
		veilStyle = new GUIStyle();
		veilStyle.normal.background = veilTexture;
		
		refreshVeil();
	}
	
	public void fadeIn(float seconds)
	{
		veilAlpha = 1.0f;
		fadeTime = seconds * 10000000.0f;
		fadeState = FADING_IN;
		
		refreshVeil();
	}
	
	//The level gets loaded once the veil is fully down. Only the first call counts.
	public void fadeOut(float seconds, string levelName)
	{
		if (fadeState == FADING_OUT) {
			return;
		}
		
		fadeTime = seconds * 10000000.0f;
		nextLevel = levelName;
		fadeState = FADING_OUT;
	}
	
	public void update(long ticksElapsed)
	{
		if (fadeState == FADING_IN) {
			veilAlpha -= (fadeTime > 0) ? ticksElapsed / fadeTime : 1.0f;
			
			if (veilAlpha <= 0.0f) {
				veilAlpha = 0.0f;
				fadeState = NOT_FADING;
			}
			refreshVeil();
		} else if (fadeState == FADING_OUT) {
			veilAlpha += (fadeTime > 0) ? ticksElapsed / fadeTime : 1.0f;
			
			if (veilAlpha >= 1.0f) {
				veilAlpha = 1.0f;
				
				//The veil stays down until the new level takes over - load it only the once
				if (nextLevel != null) {
					Application.LoadLevel(nextLevel);
					nextLevel = null;
				}
			}
			refreshVeil();
		}
	}
	
	private void refreshVeil()
	{
		veilTexture.SetPixel(0, 0, new Color(0, 0, 0, veilAlpha));
		veilTexture.Apply();
	}
}
