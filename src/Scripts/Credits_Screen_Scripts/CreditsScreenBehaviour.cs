using UnityEngine;
using System;

public class CreditsScreenBehaviour : MonoBehaviour
{
	//All time units = ticks
	private long lastTime;
	
	private bool finished;
	
	//Scene transitions
	private SceneFadeManager fadeManager;
	
	private void Start()
	{
		//Setup Scene Fade Manager
		fadeManager = new SceneFadeManager();
		fadeManager.fadeIn(0.5f);
		
		finished = false;
		
		//Script Timer
		lastTime = DateTime.Now.Ticks;
	}
	
	private void Update()
	{
		long currentTime = DateTime.Now.Ticks;
		long timeElapsed = currentTime - lastTime;
		lastTime = currentTime;
		
		//Update the fade in/out
		fadeManager.update(timeElapsed);
		
		//Select or back takes you back to the options
		MenuInputManager.Update();
		if (MenuInputManager.selectPressed || MenuInputManager.backPressed) {
			LeaveCredits();
		}
	}
	
	private void OnGUI()
	{
		GUI.Label(new Rect(0, 0, Screen.width, Screen.height), "Infinite City 2", GlobalStyles.getInstance().whiteStyles[GlobalStyles.MEDIUM]);
		
		//A fullscreen button to go back
		if (GUI.Button(new Rect(0, 0, Screen.width, Screen.height), string.Empty, GlobalStyles.getInstance().invisibleButtonStyle)) {
			LeaveCredits();
		}
		
		if (fadeManager != null && fadeManager.veilAlpha > 0) {
			GUI.Label(new Rect(0,0,Screen.width,Screen.height), string.Empty, fadeManager.veilStyle);
		}
	}
	
	private void LeaveCredits()
	{
		if (!finished) {
			finished = true;
			fadeManager.fadeOut(0.5f, "options scene");
		}
	}
}
