using UnityEngine;

/*
 * Holds every text style the game draws with, one per font size. The warning screen loads the fonts
 * ("comic book <size>" for each of the fontSizes) and then calls init() to build the styles from them.
 */

public class GlobalStyles {
	
	//Size slots - an index into fontSizes, the font arrays and every style array
	public const int MEDIUM = 0;
	public const int MEDIUM_LARGE = 1;
	public const int LARGE = 2;
	public const int EXTRA_LARGE = 3;
	public const int SPEECH_BUBBLE = 4;
	
	private static GlobalStyles instance;
	
	public int[] fontSizes = {16, 20, 26, 52, 18};
	
	public Font[] fonts;
	public Font[] specialFonts;
	public Font[] comicFonts;
	public Font buttonFont;
	
	public GUIStyle[] normalStyles;
	public GUIStyle[] buttonStyles;
	public GUIStyle[] whiteStyles;
	public GUIStyle[] blackStyles;
	public GUIStyle[] yellowStyles;
	public GUIStyle[] redStyles;
	public GUIStyle[] scoreStyles;
	public GUIStyle[] warningStyles;
	public GUIStyle[] warningShadowStyles;
	public GUIStyle[] speechBubbleStyles;
	
	public GUIStyle invisibleButtonStyle;
	public GUIStyle nearWhiteBoxStyle;
	
	private GlobalStyles()
	{
		fonts = new Font[fontSizes.Length];
		specialFonts = new Font[fontSizes.Length];
		comicFonts = new Font[fontSizes.Length];
	}
	
	public static GlobalStyles getInstance()
	{
		if (instance == null) {
			instance = new GlobalStyles();
		}
		return instance;
	}
	
	/*
	 * Builds the styles from the fonts that have been loaded in. Call this once the fonts are set.
	 */
	public void init()
	{
		normalStyles = makeStyles(fonts, Color.black);
		buttonStyles = makeStyles(fonts, Color.black);
		whiteStyles = makeStyles(fonts, Color.white);
		blackStyles = makeStyles(fonts, Color.black);
		yellowStyles = makeStyles(fonts, Color.yellow);
		redStyles = makeStyles(fonts, Color.red);
		scoreStyles = makeStyles(fonts, Color.white);
		warningStyles = makeStyles(specialFonts, Color.red);
		warningShadowStyles = makeStyles(specialFonts, Color.black);
		speechBubbleStyles = makeStyles(comicFonts, Color.black);
		
		//Nothing drawn at all - just something to click on
		invisibleButtonStyle = new GUIStyle();
		
		Texture2D nearWhiteTexture = new Texture2D(1,1);
		nearWhiteTexture.SetPixel(0, 0, new Color(0.95f, 0.95f, 0.95f, 0.9f));
		nearWhiteTexture.Apply();
		
		nearWhiteBoxStyle = new GUIStyle();
		nearWhiteBoxStyle.normal.background = nearWhiteTexture;
		
		//Now the fonts are in, the screen can be laid out (this sets up the speech bubbles too)
		ScreenFitter.getInstance().updateCalculations();
	}
	
	//Centred text, no background, one style per font size
	private GUIStyle[] makeStyles(Font[] styleFonts, Color textColor)
	{
		GUIStyle[] styles = new GUIStyle[fontSizes.Length];
		
		for (int i = 0; i < fontSizes.Length; i++) {
			styles[i] = new GUIStyle();
			styles[i].font = styleFonts[i];
			styles[i].normal.textColor = textColor;
			styles[i].alignment = TextAnchor.MiddleCenter;
		}
		return styles;
	}
}
