/*
 * Draws a full-screen loading transition with Unity's immediate-mode GUI: two black half-screen
 * doors, a thin white strip on each door's inner edge and a signage image on each door. These
 * slide together to cover the screen before a level loads and slide apart to uncover it afterward.
 * Each element's vertical position is animated by moving one of six temporary GameObjects with
 * iTween, and OnGUI copies their y positions into the rects it draws. Init must run first so the
 * textures exist, and OnGUI draws only when some caller invokes it, since the class is not a
 * MonoBehaviour.
 */
using UnityEngine;

public class LoadingTransitionManager{
	private static Texture2D		_whiteTexture;
	private static Texture2D		_blackTexture;
	private static Texture2D		_upperDoorSignage;
	private static Texture2D		_lowerDoorSignage;
	
	/// <summary>
	/// Kept between LoadLevel and OnShowComplete, because the level is loaded only once the closing
	/// tween finishes.
	/// </summary>
	private static string			_nextLevel = string.Empty;
	
	/// <summary>
	/// Index order is fixed everywhere: 0 upper door, 1 lower door, 2 upper strip, 3 lower strip, 4
	/// upper signage, 5 lower signage.
	/// </summary>
	private static GameObject[]			_trackerGOs;
	private static PositionTracker		_positionTracker;
	
	private static LoadingTransitionProps loadingTransitionProps = new LoadingTransitionProps();
	
	/// <summary>
	/// Gates all drawing; it stays true after OnShowComplete, so the closed doors keep drawing
	/// across the level load, and only OnHideComplete clears it.
	/// </summary>
	private static bool				_visible = false;
	/// <summary>
	/// Durations in seconds, passed as the iTween "time" value.
	/// </summary>
	private static float			_showTime = 0.5f;
	private static float			_hideTime = 0.5f;
	
	public static void Init(){
		_whiteTexture = Object.Instantiate(Resources.Load("RPGAssets/WhiteTab")) as Texture2D;
		// Built in code as a 2x2 texture; Apply uploads the pixels set by SetPixels so they are
		// used when drawing.
		_blackTexture = new Texture2D(2, 2);
		_blackTexture.SetPixels(0, 0, 2, 2, new Color[] {Color.black, Color.black, Color.black, Color.black});
		_blackTexture.Apply();
		
		_upperDoorSignage = Object.Instantiate(Resources.Load("Loading/UpperDoorSignage")) as Texture2D;
		_lowerDoorSignage = Object.Instantiate(Resources.Load("Loading/LowerDoorSignage")) as Texture2D;
	}
	
	/// <summary>
	/// Rebuilt from the current Screen size on every transition. The base rects are the closed
	/// ("showing") layout, and each hidden rect is the same rect pushed half a screen height off
	/// the top or bottom edge. With a 1600x1000 screen the upper door is (0,0,1600,500) with hidden
	/// y -500, and the lower door starts at y 500 with hidden y 1000.
	/// </summary>
	public static void UpdateCalculations(){
		// rects
		loadingTransitionProps.upperDoorRect = new Rect(0, 0, Screen.width, Screen.height *0.5f);
		loadingTransitionProps.upperDoorHiddenRect = new Rect(loadingTransitionProps.upperDoorRect);
		loadingTransitionProps.upperDoorShowingRect = new Rect(loadingTransitionProps.upperDoorRect);
		loadingTransitionProps.upperDoorHiddenRect.y = loadingTransitionProps.upperDoorRect.y - Screen.height*0.5f;
		
		loadingTransitionProps.lowerDoorRect = new Rect(0, Screen.height * 0.5f, Screen.width, Screen.height *0.5f);
		loadingTransitionProps.lowerDoorHiddenRect = new Rect(loadingTransitionProps.lowerDoorRect);
		loadingTransitionProps.lowerDoorShowingRect = new Rect(loadingTransitionProps.lowerDoorRect);
		loadingTransitionProps.lowerDoorHiddenRect.y = loadingTransitionProps.lowerDoorRect.y + Screen.height*0.5f;
		
		// Strip thickness is 0.25% of the screen height; at height 1000 the upper strip spans y
		// 497.5 to 500 and the lower strip (moved down by one thickness below) spans 500 to 502.5,
		// meeting at the midline.
		loadingTransitionProps.upperStripRect = new Rect(0, Screen.height * 0.5f - Screen.height * 0.0025f, Screen.width, Screen.height * 0.0025f);
		loadingTransitionProps.upperStripHiddenRect = new Rect(loadingTransitionProps.upperStripRect);
		loadingTransitionProps.upperStripHiddenRect.y -= Screen.height*0.5f;
		loadingTransitionProps.upperStripShowingRect = new Rect(loadingTransitionProps.upperStripRect);
		
		loadingTransitionProps.lowerStripRect = new Rect(loadingTransitionProps.upperStripRect);
		loadingTransitionProps.lowerStripRect.y += Screen.height *0.0025f;
		loadingTransitionProps.lowerStripHiddenRect = new Rect(loadingTransitionProps.lowerStripRect);
		loadingTransitionProps.lowerStripShowingRect = new Rect(loadingTransitionProps.lowerStripRect);
		loadingTransitionProps.lowerStripHiddenRect.y += Screen.height*0.5f;
		
		// A square a quarter of the screen height, centred horizontally; at 1600x1000 it is 250
		// wide at x 675, with the upper one at y 247.5 so its bottom touches the upper strip, and
		// the lower one at y 502.5, just under the lower strip.
		loadingTransitionProps.upperDoorSignageRect = new Rect(Screen.width * 0.5f - Screen.height * 0.125f, Screen.height * 0.25f - loadingTransitionProps.upperStripRect.height, Screen.height * 0.25f, Screen.height * 0.25f);
		loadingTransitionProps.upperDoorSignageHiddenRect = new Rect(loadingTransitionProps.upperDoorSignageRect);
		loadingTransitionProps.upperDoorSignageShowingRect = new Rect(loadingTransitionProps.upperDoorSignageRect);
		loadingTransitionProps.upperDoorSignageHiddenRect.y -= Screen.height*0.5f;
		
		loadingTransitionProps.lowerDoorSignageRect = new Rect(Screen.width * 0.5f - Screen.height * 0.125f, Screen.height * 0.5f + loadingTransitionProps.upperStripRect.height, Screen.height * 0.25f, Screen.height * 0.25f);
		loadingTransitionProps.lowerDoorSignageHiddenRect = new Rect(loadingTransitionProps.lowerDoorSignageRect);
		loadingTransitionProps.lowerDoorSignageShowingRect = new Rect(loadingTransitionProps.lowerDoorSignageRect);
		loadingTransitionProps.lowerDoorSignageHiddenRect.y += Screen.height*0.5f;
	}
	
	/// <summary>
	/// Sets both the rects and the tracker positions, so OnGUI's copy from the trackers matches the
	/// rects at the start of a tween.
	/// </summary>
	private static void SetElementsToHidden(){
		loadingTransitionProps.upperDoorRect = loadingTransitionProps.upperDoorHiddenRect;
		loadingTransitionProps.lowerDoorRect = loadingTransitionProps.lowerDoorHiddenRect;
		
		loadingTransitionProps.upperStripRect = loadingTransitionProps.upperStripHiddenRect;
		loadingTransitionProps.lowerStripRect = loadingTransitionProps.lowerStripHiddenRect;
		
		loadingTransitionProps.upperDoorSignageRect = loadingTransitionProps.upperDoorSignageHiddenRect;
		loadingTransitionProps.lowerDoorSignageRect = loadingTransitionProps.lowerDoorSignageHiddenRect;
		
		_trackerGOs[0].transform.position = new Vector3(0, loadingTransitionProps.upperDoorHiddenRect.y, 0);
		_trackerGOs[1].transform.position = new Vector3(0, loadingTransitionProps.lowerDoorHiddenRect.y, 0);
		_trackerGOs[2].transform.position = new Vector3(0, loadingTransitionProps.upperStripHiddenRect.y, 0);
		_trackerGOs[3].transform.position = new Vector3(0, loadingTransitionProps.lowerStripHiddenRect.y, 0);
		_trackerGOs[4].transform.position = new Vector3(0, loadingTransitionProps.upperDoorSignageHiddenRect.y, 0);
		_trackerGOs[5].transform.position = new Vector3(0, loadingTransitionProps.lowerDoorSignageHiddenRect.y, 0);
	}
	private static void SetElementsToShowing(){
		loadingTransitionProps.upperDoorRect = loadingTransitionProps.upperDoorShowingRect;
		loadingTransitionProps.lowerDoorRect = loadingTransitionProps.lowerDoorShowingRect;
		
		loadingTransitionProps.upperStripRect = loadingTransitionProps.upperStripShowingRect;
		loadingTransitionProps.lowerStripRect = loadingTransitionProps.lowerStripShowingRect;
		
		loadingTransitionProps.upperDoorSignageRect = loadingTransitionProps.upperDoorSignageShowingRect;
		loadingTransitionProps.lowerDoorSignageRect = loadingTransitionProps.lowerDoorSignageShowingRect;
		
		_trackerGOs[0].transform.position = new Vector3(0, loadingTransitionProps.upperDoorShowingRect.y, 0);
		_trackerGOs[1].transform.position = new Vector3(0, loadingTransitionProps.lowerDoorShowingRect.y, 0);
		_trackerGOs[2].transform.position = new Vector3(0, loadingTransitionProps.upperStripShowingRect.y, 0);
		_trackerGOs[3].transform.position = new Vector3(0, loadingTransitionProps.lowerStripShowingRect.y, 0);
		_trackerGOs[4].transform.position = new Vector3(0, loadingTransitionProps.upperDoorSignageShowingRect.y, 0);
		_trackerGOs[5].transform.position = new Vector3(0, loadingTransitionProps.lowerDoorSignageShowingRect.y, 0);
	}
	
	/// <summary>
	/// Fresh GameObjects are created for every transition; only tracker 0 gets a PositionTracker,
	/// and it is also the only target of a completion callback.
	/// </summary>
	private static void SetupTracker(){
		_trackerGOs = new GameObject[6];
		for(int i = 0; i < 6; i++){
			_trackerGOs[i] = new GameObject();
		}
		
		_positionTracker = _trackerGOs[0].AddComponent<PositionTracker>();
	}
	
	/// <summary>
	/// Nulling the array makes OnGUI stop reading trackers, so the rects keep the exact values last
	/// set.
	/// </summary>
	private static void CleanupTracker(){
		_positionTracker = null;
		
		for(int i = 5; i >= 0; i--){
			Object.Destroy(_trackerGOs[i]);
		}
		_trackerGOs = null;
	}
	
	public static void LoadLevel(string newLevel){
		SetupTracker();
		
		UpdateCalculations();
		SetElementsToHidden();
		
		_visible = true;
		_nextLevel = newLevel;
		
		// Only tracker 0 carries "oncomplete"; all six share the same duration, so the named
		// method is invoked on tracker 0 when the whole set arrives. iTween moves only the y axis
		// here.
		iTween.MoveTo(_trackerGOs[0], iTween.Hash("y", loadingTransitionProps.upperDoorShowingRect.y, "time", _showTime, "oncomplete", "OnShowComplete", "oncompletetarget", _trackerGOs[0]));
		iTween.MoveTo(_trackerGOs[1], iTween.Hash("y", loadingTransitionProps.lowerDoorShowingRect.y, "time", _showTime));
		iTween.MoveTo(_trackerGOs[2], iTween.Hash("y", loadingTransitionProps.upperStripShowingRect.y, "time", _showTime));
		iTween.MoveTo(_trackerGOs[3], iTween.Hash("y", loadingTransitionProps.lowerStripShowingRect.y, "time", _showTime));
		iTween.MoveTo(_trackerGOs[4], iTween.Hash("y", loadingTransitionProps.upperDoorSignageShowingRect.y, "time", _showTime));
		iTween.MoveTo(_trackerGOs[5], iTween.Hash("y", loadingTransitionProps.lowerDoorSignageShowingRect.y, "time", _showTime));
	}
	
	/// <summary>
	/// Snaps every rect to its exact closed value before the trackers go, so drawing no longer
	/// depends on tweened positions.
	/// </summary>
	public static void OnShowComplete(){
		SetElementsToShowing();
		
		CleanupTracker();
		
		// _visible is left true, so the closed doors stay drawn while the next level loads.
		Application.LoadLevel(_nextLevel);
	}
	
	/// <summary>
	/// Starts from the closed layout and tweens every element to its hidden position; _nextLevel is
	/// not used.
	/// </summary>
	public static void Reveal(){
		SetupTracker();
		
		UpdateCalculations();
		SetElementsToShowing();
		
		_visible = true;
		
		// As in LoadLevel, only tracker 0 reports completion, here to "OnHideComplete".
		iTween.MoveTo(_trackerGOs[0], iTween.Hash("y", loadingTransitionProps.upperDoorHiddenRect.y, "time", _hideTime, "oncomplete", "OnHideComplete", "oncompletetarget", _trackerGOs[0]));
		iTween.MoveTo(_trackerGOs[1], iTween.Hash("y", loadingTransitionProps.lowerDoorHiddenRect.y, "time", _hideTime));
		iTween.MoveTo(_trackerGOs[2], iTween.Hash("y", loadingTransitionProps.upperStripHiddenRect.y, "time", _hideTime));
		iTween.MoveTo(_trackerGOs[3], iTween.Hash("y", loadingTransitionProps.lowerStripHiddenRect.y, "time", _hideTime));
		iTween.MoveTo(_trackerGOs[4], iTween.Hash("y", loadingTransitionProps.upperDoorSignageHiddenRect.y, "time", _hideTime));
		iTween.MoveTo(_trackerGOs[5], iTween.Hash("y", loadingTransitionProps.lowerDoorSignageHiddenRect.y, "time", _hideTime));
	}
	
	public static void OnHideComplete(){
		// Leaves the rects at their off-screen values; _visible is then cleared, so nothing more
		// is drawn.
		SetElementsToHidden();
		
		CleanupTracker();
		
		_visible = false;
	}
	
	public static void OnGUI(){
		if(_visible){
			// Trackers exist only while a tween runs; between transitions the rects are drawn as
			// last set.
			if(_trackerGOs != null && _trackerGOs[0] != null){
				loadingTransitionProps.upperDoorRect.y = _trackerGOs[0].transform.position.y;
				loadingTransitionProps.lowerDoorRect.y = _trackerGOs[1].transform.position.y;
				
				loadingTransitionProps.upperStripRect.y = _trackerGOs[2].transform.position.y;
				loadingTransitionProps.lowerStripRect.y = _trackerGOs[3].transform.position.y;
				
				loadingTransitionProps.upperDoorSignageRect.y = _trackerGOs[4].transform.position.y;
				loadingTransitionProps.lowerDoorSignageRect.y = _trackerGOs[5].transform.position.y;
			}
			
			GUI.DrawTexture(loadingTransitionProps.upperDoorRect, _blackTexture);
			GUI.DrawTexture(loadingTransitionProps.lowerDoorRect, _blackTexture);
			
			GUI.DrawTexture(loadingTransitionProps.upperStripRect, _whiteTexture);
			GUI.DrawTexture(loadingTransitionProps.lowerStripRect, _whiteTexture);
			
			// ScaleToFit keeps the signage image's aspect ratio inside its square rect.
			GUI.DrawTexture(loadingTransitionProps.upperDoorSignageRect, _upperDoorSignage, ScaleMode.ScaleToFit);
			GUI.DrawTexture(loadingTransitionProps.lowerDoorSignageRect, _lowerDoorSignage, ScaleMode.ScaleToFit);
		}
	}
}
