using UnityEngine;

/// <summary>
/// One navigable menu tab. The nextButtonOn fields are indices into the owning scene's button array
/// and must stay inside it.
/// </summary>
public class MenuButtonRecord {
	public int buttonIndex;
	public bool highlighted = false;
	public bool deHighlighted = false;
	
	public int nextButtonOnUp;
	public int nextButtonOnDown;
	public int nextButtonOnLeft;
	public int nextButtonOnRight;
	
	private Texture2D selectedTexture;
	private Texture2D deSelectedTexture;
	
	private Texture2D highlightedTexture;
	private Texture2D deHighlightedTexture;
	
	public MenuButtonRecord(int theButtonIndex, int theNextButtonOnUp, int theNextButtonOnDown, int theNextButtonOnLeft, int theNextButtonOnRight,
		Texture2D theSelectedTexture, Texture2D theDeSelectedTexture, Texture2D theHighlightedTexture, Texture2D theDeHighlightedTexture = null) {
		buttonIndex = theButtonIndex;
		nextButtonOnUp = theNextButtonOnUp;
		nextButtonOnDown = theNextButtonOnDown;
		nextButtonOnLeft = theNextButtonOnLeft;
		nextButtonOnRight = theNextButtonOnRight;
		
		selectedTexture = theSelectedTexture;
		deSelectedTexture = theDeSelectedTexture;
		highlightedTexture = theHighlightedTexture;
		deHighlightedTexture = theDeHighlightedTexture;		
	}
	
	/// <summary>
	/// Priority is selected (only while physical controls are active), then highlighted, then
	/// deHighlighted, then deselected. The deHighlighted texture may be null.
	/// </summary>
	public Texture2D GetCurrentTexture(int selectedButton) {
		if(selectedButton == buttonIndex && MenuInputManager.physicalControlsActive)
			return selectedTexture;
		else if(highlighted)
			return highlightedTexture;
		else if(deHighlighted) {
			return deHighlightedTexture;
		}
		else
			return deSelectedTexture;
		
	}
}
