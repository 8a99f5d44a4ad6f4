using UnityEngine;
using System;

public class TitleScreenBehaviour : MonoBehaviour
{
	private Texture2D titleTexture;
    private Texture2D bgTexture;
    private GUIStyle guiStyle;
    private GUIStyle bigStyle;

    private SceneFadeManager fadeManager;
	private GameObject buttonClickPlayer;
	
	//True if SceneFadeManager has been told to do the fade
	private bool startedFadeOut;
	
	//All time units = ticks
	private long lastTime;
	private long totalTimeElapsed;
    
    private void Start()
    {
    	//Setup Scene Fade Manager
        fadeManager = new SceneFadeManager();
        fadeManager.fadeIn(0.5f);
		
		bgTexture = (Texture2D)UnityEngine.GameObject.Instantiate(Resources.Load("title-screen-backer"));
        // Ouya builds get different title art from every other target.
        if (PlatformSettings.FOR_OUYA) {
        	titleTexture = (Texture2D)UnityEngine.GameObject.Instantiate(Resources.Load("title-screen2"));
        } else {
        	titleTexture = (Texture2D)UnityEngine.GameObject.Instantiate(Resources.Load("TitleScreen_Mac"));
        }
		
        buttonClickPlayer = (GameObject)Instantiate(Resources.Load("ButtonClickPlayer"));
		
		//Set score to 0 for good measure - our first try
		ScoreKeeper.score = 0;
		
		lastTime = DateTime.Now.Ticks;
    }
    
    private void Update()
    {
    	long currentTime = DateTime.Now.Ticks;
    	long timeElapsed = currentTime - lastTime;
    	lastTime = currentTime;
    	//Update the input manager
    	MenuInputManager.Update();
		
    	//Update the fade manager
    	fadeManager.update(timeElapsed);
    }
    
    private void OnGUI()
    {
    	float offset = 0;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), bgTexture,ScaleMode.StretchToFill,true,0);
        GUI.DrawTexture(new Rect(0, 0 - offset, Screen.width, Screen.height), titleTexture,ScaleMode.ScaleToFit,true,0);
		
		if(OuyaInputDebugger.on)
        {
            OuyaInputDebugger.Update();
            GUI.Label(new Rect(0, Screen.height*(13.0f/15.0f) - offset, Screen.width, Screen.height*(1.0f/15.0f)), OuyaInputDebugger.lastInputString, 
                GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
        }
		
		//Image button that covers the full screen
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height - offset), string.Empty, GlobalStyles.getInstance().invisibleButtonStyle) || MenuInputManager.selectPressed)
		{
			//Do the animation thing
			//Only if we are not already doing this!
			if (!startedFadeOut) {
				// OnGUI runs several times per frame and selectPressed may stay true across those
				// calls. This flag keeps the click sound and the level load to a single time.
				startedFadeOut = true;
				
				buttonClickPlayer.audio.Play();
				
				//Goto the other scene
				LoadingTransitionManager.LoadLevel("World Map Scene");
			}
		}
		
		if (fadeManager != null && fadeManager.veilAlpha > 0) {
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, fadeManager.veilStyle);
		}
		// Called last, after the veil.
		LoadingTransitionManager.OnGUI();
		
    }
}
