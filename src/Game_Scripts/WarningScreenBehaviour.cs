using UnityEngine;
using System;

public class WarningScreenBehaviour : MonoBehaviour
{
	private Texture2D texture2D;
    private GUIStyle guiStyle;
    private Font font;
	
	private bool finished;
	
	//All time units = ticks
	private long lastTime;
	private long totalTimeElapsed;
	
	//Scene transitions
	private SceneFadeManager fadeManager;
	
    private void Start()
    {
		// Runs on every visit to this scene, so the stored full-version flag is always 0 after it.
		PlayerPrefs.SetInt("FullVersionUnlocked", 0);
		
		//We call this here because it is the first time thing is called - so then all subsequent scenes have it available
		LoadingTransitionManager.Init();
		
		finished = false;
		
        //Setup Scene Fade Manager
        fadeManager = new SceneFadeManager();
        fadeManager.fadeIn(1.0f);
		
		//Setup ScoreKeeper
		ScoreKeeper.Load();
		
		//Setup  Mission Data Manager
		//Load all the mission stuff in
		MissionDataManager.Init();
		Inventory.Init();
		Inventory.Load();
		
		//Setup the quest log
		QuestLog.Init();
		RPGNPCBlake.setupQuestRecords();
		RPGNPCDiamond.setupQuestRecords();
		RPGNPCHajime.setupQuestRecords();
		RPGNPCJared.setupQuestRecords();
		RPGNPCKussum.setupQuestRecords();
		RPGNPCMaalik.setupQuestRecords();
		RPGNPCMary.setupQuestRecords();
		
		for (int i = 0; i < GlobalStyles.getInstance().fontSizes.Length; i++) {
			// The fonts, specialFonts and comicFonts arrays must be at least as long as fontSizes.
			// Each array gets its own instantiated copy of the same resource, so a size of 3 loads
			// "comic book 3" three times.
			GlobalStyles.getInstance().fonts[i] = (Font)UnityEngine.GameObject.Instantiate(Resources.Load("comic book "+GlobalStyles.getInstance().fontSizes[i].ToString()));
			GlobalStyles.getInstance().specialFonts[i] = (Font)UnityEngine.GameObject.Instantiate(Resources.Load("comic book "+GlobalStyles.getInstance().fontSizes[i].ToString()));
			GlobalStyles.getInstance().comicFonts[i] = (Font)UnityEngine.GameObject.Instantiate(Resources.Load("comic book "+GlobalStyles.getInstance().fontSizes[i].ToString()));
		}
		
		GlobalStyles.getInstance().buttonFont = (Font)UnityEngine.GameObject.Instantiate(Resources.Load("comic book 2"));
		
		// Called only after every font slot above has been filled.
		GlobalStyles.getInstance().init();
		
		Texture2D backTex = new Texture2D(1,1);
        backTex.SetPixel(0,0,new Color(0,0,0,0.5f));
        backTex.Apply();
        
        guiStyle = new GUIStyle();
        guiStyle.normal.textColor = new Color(255,255,255);
        guiStyle.alignment = TextAnchor.MiddleCenter;
        guiStyle.font = font;
		
        //Script Timer
        lastTime = DateTime.Now.Ticks;
    }
	
	private void Update()
	{
		long currentTime = DateTime.Now.Ticks;
    	long timeElapsed = (currentTime - lastTime);
    	lastTime = currentTime;
		totalTimeElapsed += timeElapsed;
    	
    	//Update the fade manager
    	fadeManager.update(timeElapsed);
		
		// 5000000 * 10 = 50,000,000 ticks of 100 ns, which is five seconds. The finished flag
		// makes the fade-out start only once.
		if (totalTimeElapsed >= 5000000 * 10 && !finished)
		{
			finished = true;
			fadeManager.fadeOut(1.0f, "company logo");
		}
	}
	
	private void OnGUI()
	{
		//Text and waits five seconds
		GUI.Label(new Rect(Screen.width * 0.25f,0,Screen.width*0.5f,Screen.height), "WARNING:\nTHIS GAME CONTAINS FLASHING AND\nFLICKERING IMAGES.\n\n\nALL COMPANIES AND INDIVIDUALS PORTRAYED IN THIS GAME ARE FICTIONAL. ANY SIMILARITY TO ACTUAL PERSONS OR COMPANIES IS PURELY CO-INCIDENTAL.", GlobalStyles.getInstance().whiteStyles[GlobalStyles.MEDIUM]);
		
		//Finally the veil gets drawn over it
		if (fadeManager != null && fadeManager.veilAlpha > 0) {
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, fadeManager.veilStyle);
		}
	}
}
