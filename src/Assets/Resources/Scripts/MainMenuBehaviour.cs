using UnityEngine;

/// <summary>
/// Main menu scene: four full-width buttons stacked vertically, each fading out to another scene,
/// with the fade veil drawn over them.
/// </summary>
public class MainMenuBehaviour : MonoBehaviour {
	#region Variables
	
	private Texture2D texture2D;
	private GUIStyle guiStyle;
	private GUIStyle bigStyle;
	private Font font;
	private Font bigFont;
	private SceneFadeManager fadeManager;	
	private long lastTime;
	private long totalTimeElapsed;
	
	//THings to hold a handle you the sounds and prefabs in the scene
	private GameObject buttonClickPlayer;
	
	#endregion
	
	void Start () {
		//Create apparatus to fade into scene
		fadeManager = new SceneFadeManager();
		// The fade starts here, so the first Update delta is measured from the lastTime set at the
		// end of Start.
		fadeManager.fadeIn(0.5f);
		
		font = Instantiate(Resources.Load("ethnocentric rg")) as Font;
		bigFont = Instantiate(Resources.Load("ethnocentric rg 1")) as Font;
		
		guiStyle = new GUIStyle();
		guiStyle.normal.textColor = new Color(255.0f,255.0f,255.0f);
		guiStyle.alignment = TextAnchor.MiddleCenter;
		guiStyle.font = font;
		
		bigStyle = new GUIStyle();
		bigStyle.normal.textColor = new Color(255.0f,255.0f,255.0f);
		bigStyle.alignment = TextAnchor.MiddleCenter;
		
		//Load sound and prefabs in scene
		buttonClickPlayer = Instantiate (Resources.Load("ButtonClickPlayer")) as GameObject;
		
		bigStyle.font = bigFont;
		
		
		// The score is reset every time the menu loads.
		ScoreKeeper.score = 0;
		
		lastTime = System.DateTime.Now.Ticks;
	}
	
	void Update () {
	
		// Compute elapsed time
		long timeNow = System.DateTime.Now.Ticks;
	
		// The delta is in DateTime ticks of 100 ns each, so 0.5 s is 5,000,000 ticks.
		long timeElapsed = timeNow - lastTime;
		lastTime = timeNow;
		
		
		//Elapse the veil fading
		fadeManager.update(timeElapsed);
	}
		
	
	private void OnGUI(){
		
		float buttonMargin = Screen.height * 0.025f; //Sets a 2.5% margin between the sides, the top and the bottom of the window
		float buttonLeft = buttonMargin; // The left edge of the upper left button
		float buttonTop = buttonMargin; // The top edge of the upper left button
		float buttonWidth = Screen.width - (buttonMargin * 2); //The width of the buttons.
		// Four buttons need five margins. At 800 px high, the margin is 20 and the height is (800
		// - 100) / 4 = 175.
		float buttonHeight = (Screen.height - buttonMargin * 5) /4; //The height of the buttons	
	
		
		if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "START GAME", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])) {
			buttonClickPlayer.audio.Play();
			
			// Cleared before the fade so the next scene starts from state 0.
			ScoreKeeper.levelFinishedState = 0;
			
			
			
			fadeManager.fadeOut(0.5f, "World Map Scene"); //Fade the scene out over 0.5 seconds, and then play
		}			
		buttonTop += buttonMargin + buttonHeight;
		
		if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "OPTIONS", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])) {
			buttonClickPlayer.audio.Play();
			fadeManager.fadeOut(0.5f, "options scene");
		}			
		buttonTop += buttonMargin + buttonHeight;
		
		if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "CREDITS", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])) {
			buttonClickPlayer.audio.Play();
			fadeManager.fadeOut(0.5f, "credits scene");
		}			
		buttonTop += buttonMargin + buttonHeight;
		
		
		if(GUI.Button (new Rect(buttonLeft, buttonTop, buttonWidth, buttonHeight), "WEB SITE", GlobalStyles.getInstance().buttonStyles[GlobalStyles.LARGE])) {
			Application.OpenURL("http://www.game-studio.example");
		}			
		buttonTop += buttonMargin + buttonHeight;
		
		
		//Here's where the scene elements are actually drawn each frame.
		if(fadeManager != null && fadeManager.veilAlpha > 0){
			GUI.Label(new Rect(0.0f, 0.0f, Screen.width, Screen.height), string.Empty, fadeManager.veilStyle);
		}
		
	}
	
}
