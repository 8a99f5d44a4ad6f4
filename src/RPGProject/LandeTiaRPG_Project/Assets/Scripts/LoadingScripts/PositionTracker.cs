using UnityEngine;

/*
 * Sits on the first door tracker and passes iTween's completion messages on to the LoadingTransitionManager.
 */

public class PositionTracker : MonoBehaviour {
	
	void OnShowComplete(){
		LoadingTransitionManager.OnShowComplete();
	}
	
	void OnHideComplete(){
		LoadingTransitionManager.OnHideComplete();
	}
}
