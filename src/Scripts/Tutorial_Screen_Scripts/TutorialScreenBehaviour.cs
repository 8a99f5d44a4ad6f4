/*
 * Shows the how-to-play screen: a title image, control instructions chosen by target platform, and
 * an invisible fullscreen button that starts the game. Start loads the assets, builds a text style
 * and begins a half-second fade-in; Update passes the ticks elapsed since the last frame to the
 * fade manager; OnGUI draws the screen and, on a press, plays the click sound and starts a
 * half-second fade-out to "test scene".
 */
using UnityEngine;
using System;

public class TutorialScreenBehaviour : MonoBehaviour
{
	private Texture2D howToPlayTexture;
    private GUIStyle guiStyle;
    private Font font;
	
	//All time units = ticks
	private long lastTime;
	private long totalTimeElapsed;
	
    private SceneFadeManager fadeManager;
    
	private GameObject buttonClickPlayer;
	
    private void Start()
    {
    	howToPlayTexture = (Texture2D)UnityEngine.GameObject.Instantiate(Resources.Load("how-to-play-title"));
        font = (Font)UnityEngine.GameObject.Instantiate(Resources.Load("ethnocentric rg"));
		
        Texture2D backTex = new Texture2D(1,1);
        // A single half-transparent black pixel, stretched by the style as a dimmed text
        // background.
        backTex.SetPixel(0,0,new Color(0,0,0,0.5f));
        backTex.Apply();
        
        //Setup Scene Fade Manager
        fadeManager = new SceneFadeManager();
        fadeManager.fadeIn(0.5f);
    	
    	buttonClickPlayer = (GameObject)Instantiate(Resources.Load("ButtonClickPlayer"));
		
        //Script Timer
        lastTime = DateTime.Now.Ticks;
        
        guiStyle = new GUIStyle();
        guiStyle.normal.background = backTex;
        guiStyle.normal.textColor = new Color(255,255,255);
        guiStyle.alignment = TextAnchor.MiddleCenter;
        guiStyle.font = font;
		
		// Copies the shop's starting health into ScoreKeeper before play begins.
		ScoreKeeper.startingHealth = ShopSettings.getInstance().startingHealth;
    }
    
    private void Update()
    {
		//Get Time Elapsed
    	long currentTime = DateTime.Now.Ticks;
    	// DateTime ticks are 100 ns each, so a 60 fps frame gives about 166,667.
    	long timeElapsed = currentTime - lastTime;
    	lastTime = currentTime;
    	
    	//Update the fade in/out
    	fadeManager.update(timeElapsed);
    }
    
    private void OnGUI()
    {
    	// Offset is zero, so subtracting it leaves every rect unchanged.
    	float offset = 0;
        GUI.DrawTexture(new Rect(0, Screen.height*0.2f - offset, Screen.width, Screen.height), howToPlayTexture,ScaleMode.ScaleToFit,true,0);
        
		if (PlatformSettings.TARGET == PlatformSettings.WEB) {
			GUI.Label(new Rect(0, Screen.height*0.25f , Screen.width, Screen.height), "USE THE ARROW KEYS TO MOVE\nTHE SHIP AND LEFT CTRL OR\nSPACE TO FIRE.\n\nSEE HOW LONG YOU CAN SURVIVE!\n\nCLICK HERE TO START", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		} else {
			GUI.Label(new Rect(0, Screen.height*0.05f - offset, Screen.width, Screen.height), "SWIPE ACROSS THE SCREEN\nTO MOVE THE SHIP\nYOU WILL FIRE.\nBULLETS AUTOMATICALLY.\n\nSEE HOW LONG YOU CAN SURVIVE!\n\nTOUCH SCREEN TO START", GlobalStyles.getInstance().normalStyles[GlobalStyles.MEDIUM]);
		}
		
		//A fullscreen button to start the game
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height - offset), string.Empty, GlobalStyles.getInstance().invisibleButtonStyle))
		{
			buttonClickPlayer.audio.Play();
			
			//Load Scene
			fadeManager.fadeOut(0.5f,"test scene");
		}
		
		// The veil is drawn last so the fade covers the text and the button.
		if (fadeManager != null && fadeManager.veilAlpha > 0) {
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, fadeManager.veilStyle);
		}
		
    }
}
