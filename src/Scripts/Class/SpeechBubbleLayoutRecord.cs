using UnityEngine;

/* This class establishes the layout of a speech bubble. We always have a range of layout templates that range
 * in the number of lines. We fill the speech bubble in with the smallest number of lines possible following
 * the template layouts specified below. 
 */
public class SpeechBubbleLayoutRecord {
	
	private int _numLines;
	private int[] _charsPerLine;
	private Rect[] _lineRects;
	private Rect[] _referenceLineRects;
	private float _referenceCharacterWidth;
	private float _roughMaxWidth;
	private Vector2[] _debugEllipsePoints;
	private int _numDebugEllipsePoints = 50;
	
	private int _currentCharIndex;
	private float _speechTextTimer;
	
	private string _text;
	private string[] _lines;
	private string[] _currentLines;
	private int _cachedTextLength;
	
	/// <summary>
	/// Builds a template whose lines are stacked inside an ellipse. The vertical semi-axis is half
	/// the total line height, and the horizontal one is heightToWidth times that. With zero lines
	/// the rough maximum width stays 0 and no text fits.
	/// </summary>
	public SpeechBubbleLayoutRecord(int newNumLines, float lineHeight, float heightToWidth, float avgCharWidth, float ellipseHPad, float ellipseVPad, float bubbleCentreX, float bubbleCentreY)
	{
		_numLines = newNumLines;
		_charsPerLine = new int[_numLines];
		_lineRects = new Rect[_numLines];
		_referenceLineRects = new Rect[_numLines];
		_referenceCharacterWidth = avgCharWidth;
		
		_debugEllipsePoints = new Vector2[_numDebugEllipsePoints];
		
		//The lines are envisioned as being inscribed about the ellipse indicated by the parameters
		//newHeightToWidth
		//lineHeight
		//bubbleCentreX,Y
		
		//Calculate semimajor and semiminor axes of the ellipse
		float semiMajorAxis = (lineHeight * _numLines) / 2.0f;
		float semiMinorAxis = heightToWidth * semiMajorAxis;
		
		// Example: 3 lines of height 20 with heightToWidth 2 give semi-axes 30 and 60. The line
		// centres sit at -20, 0 and 20, with half-widths near 44.7, 60 and 44.7.
		for (int currentLine = 0; currentLine < _numLines; currentLine++) {
			//The absolute y value of this line's centre
			float absoluteY = (-1 * semiMajorAxis) + ((currentLine+0.5f) * lineHeight);
			//Calculate the angle that this line is at
			//We offset the line by a half because 'this' line is actually looking to the one below it, not the one above it.
			double angle = System.Math.Asin(absoluteY / semiMajorAxis);
			//From this, find the x of our x value
			float x = System.Math.Abs(semiMinorAxis*(float)System.Math.Cos(angle));
			
			//Create a line here, the correct size for the number of lines. We have offset the y value of the line so we are looking at the one above
			_lineRects[currentLine] = new Rect(-x+bubbleCentreX, absoluteY+bubbleCentreY, x*2, lineHeight);
			// The reference rect keeps the full chord width. TryToSetText restores lineRects from
			// it before each attempt.
			_referenceLineRects[currentLine] = new Rect(_lineRects[currentLine]);
			
			_charsPerLine[currentLine] = (int)(System.Math.Floor(_lineRects[currentLine].width / avgCharWidth));
			
			// Total of all chord widths. TryToSetText rejects any text that measures wider than
			// this on one line.
			_roughMaxWidth += _referenceLineRects[currentLine].width;
		}
		
		//Calculate the debug ellipse points
		double currentAngle = 0.0;
		for (int currentPoint = 0; currentPoint < _numDebugEllipsePoints; currentPoint++) {
			currentAngle = (float)((2.0 * System.Math.PI / _numDebugEllipsePoints) * currentPoint);
			_debugEllipsePoints[currentPoint] = new Vector2((float)(semiMinorAxis * System.Math.Cos(currentAngle))+bubbleCentreX, (float)(semiMajorAxis * System.Math.Sin(currentAngle))+bubbleCentreY);
		}
	}
	
	/// <summary>
	/// SpeechBubbleManager.init must have filled bubbleTemplates first. Registering lets a later
	/// init lay this bubble out again.
	/// </summary>
	public SpeechBubbleLayoutRecord(string newText)
	{
		initWithText(newText);
		
		SpeechBubbleManager.RegisterSpeechBubble(this);
	}
	
	#region Accessors
	
	public int numLines
	{
		get {return _numLines;}
	}
	
	public int[] charsPerLine
	{
		get {return _charsPerLine;}
	}
	
	public Rect[] lineRects
	{
		get {return _lineRects;}
	}
	
	public Rect[] referenceLineRects
	{
		get {return _referenceLineRects;}
	}
	
	public float referenceCharacterWidth
	{
		get {return _referenceCharacterWidth;}
	}
	
	public int currentCharIndex
	{
		get {return _currentCharIndex;}
	}
	
	public float speechTextTimer
	{
		get {return _speechTextTimer;}
	}
	
	public string text
	{
		get {return _text;}
	}
	
	public string[] lines
	{
		get {return _lines;}
	}
	
	public string[] currentLines
	{
		get {return _currentLines;}
	}
	
	public int cachedTextLength
	{
		get {return _cachedTextLength;}
	}
	
	public Vector2[] debugEllipsePoints
	{
		get {return _debugEllipsePoints;}
	}
	
	#endregion
	
	public void RefreshLayout()
	{
		initWithText(_text);
	}
	
	public void initWithText(string newText)
	{
		_text = newText;
		
		int i;
		
		/* Try each template in turn, from the fewest lines upwards, and take the layout of the first
		 * one the text fits into. */
		GUIContent content = new GUIContent(newText);
		float roughTextWidth = GlobalStyles.getInstance().speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE].CalcSize(content).x;
		string[] words = newText.Split(" ".ToCharArray());
		
		// Starts at 1 because template 0 has no lines. Each template has one more line than the
		// last, so the first fit uses the fewest lines. If none fits, the bubble keeps whatever
		// layout it had.
		for (i = 1; i < SpeechBubbleManager.bubbleTemplates.Length; i++) {
			if (SpeechBubbleManager.bubbleTemplates[i].TryToSetText(words, roughTextWidth)) {
				//We got set! We can leave this now!
				CopyAttributesFrom(SpeechBubbleManager.bubbleTemplates[i]);
				// Templates are shared by all bubbles, so the template's text is cleared once it
				// has been copied.
				SpeechBubbleManager.bubbleTemplates[i].ClearText();
				break;
			}
		}
	}
	
	/// <summary>
	/// Arrays are copied element by element so later reuse of the template leaves this bubble
	/// unchanged. currentLines holds nulls until ResetLineSets fills it.
	/// </summary>
	private void CopyAttributesFrom(SpeechBubbleLayoutRecord template)
	{
		_cachedTextLength = template.cachedTextLength;
		_numLines = template.numLines;
		_currentLines = new string[_numLines];
		_lines = new string[_numLines];
		_charsPerLine = new int[template.numLines];
		_lineRects = new Rect[template.numLines];
		_referenceLineRects = new Rect[template.numLines];
		for (int i = 0; i < _numLines; i++) {
			_charsPerLine[i] = template.charsPerLine[i];
			_lineRects[i] = new Rect(template.lineRects[i]);
			_referenceLineRects[i] = new Rect(template.referenceLineRects[i]);
			_lines[i] = template.lines[i];
		}
		_debugEllipsePoints = template.debugEllipsePoints;
		_referenceCharacterWidth = template.referenceCharacterWidth;
	}
	
	public void ClearText()
	{
		_text = string.Empty;
		_lines = new string[_numLines];
		_cachedTextLength = 0;
	}
	
	public bool TryToSetText(string[] words, float roughWidth)
	{
		if (roughWidth > _roughMaxWidth) {
			return false;
		}
		_cachedTextLength = 0;
		_lines = new string[_numLines];
		for (int j = 0; j < _numLines; j++) {
			_lines[j] = string.Empty;
			_lineRects[j] = new Rect(_referenceLineRects[j]);
		}
		
		int i; int currentLine = 0;
			
		for (i = 0; i < words.Length; i++) {
			if (currentLine >= _lines.Length) {
				return false;
			}
			
			//Add this word in, see if it's too wide. If it is too wide, move to the next line
			
			//First work out the current string width
			GUIContent tempContent = new GUIContent(_lines[currentLine]);
			float currentLineWidth = GlobalStyles.getInstance().speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE].CalcSize(tempContent).x;
			//And the new string width, which is going to be that + the current word
			if (_lines[currentLine].Length == 0) {
				tempContent = new GUIContent(_lines[currentLine]+words[i]);
			} else tempContent = new GUIContent(_lines[currentLine]+" "+words[i]);
			float attemptedWidth = GlobalStyles.getInstance().speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE].CalcSize(tempContent).x;
			
			// The word moves to the next line without being measured against it.
			if (attemptedWidth > _referenceLineRects[currentLine].width) {
				currentLine++;
				if (currentLine >= _lines.Length) {
					return false;
				}
			}
			if (_lines[currentLine].Length > 0) {
				_lines[currentLine] += " ";
				// Spaces inside a line are counted but line breaks are not. The total therefore
				// equals the sum of line lengths, as UpdateCurrentLineSet expects.
				_cachedTextLength++;
			}
			_lines[currentLine] += words[i];
			_cachedTextLength += words[i].Length;
		}
		
		//Now reposition all the label rects so they are centred to their reference
		for (i = 0; i < _lines.Length; i++) {
			GUIContent tempContent = new GUIContent (_lines[i]);
			float lineWidth = GlobalStyles.getInstance().speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE].CalcSize(tempContent).x;
			//First, change the rect width
			_lineRects[i].width = lineWidth;
			//Next, change its x so it is centred with the reference line.
			//First off, work out the difference between the lineRect and the referenceRect:
			float difference = _referenceLineRects[i].width - _lineRects[i].width;
			//Divide this by two
			difference /= 2.0f;
			//Now apply that to the line rect
			_lineRects[i].x = _referenceLineRects[i].x + difference;
		}
		
		//Return that we are successful
		return true;
	}
	
	public void ResetLineSets()
	{
		_currentCharIndex = 0;
		_speechTextTimer = 0.0f;
		
		for (int i = 0; i < _currentLines.Length; i++) {
			_currentLines[i] = string.Empty;
		}
	}
	
	/*
	 * Advances the letter-by-letter reveal and fills the currentLines array with the part of each line
	 * shown so far, so you are just left drawing the lines that are in that array in the bubble.
	 */
	public void UpdateCurrentLineSet(float timeElapsed)
	{
		// Does nothing once every character is shown. One call may reveal several letters, and an
		// index past a line's end shows that line whole.
		if (_currentCharIndex < _cachedTextLength) {
			_speechTextTimer += timeElapsed;
			while (_speechTextTimer >= SpeechBubbleManager.timeBetweenSpeechBubbleLetters) {
				_speechTextTimer -= SpeechBubbleManager.timeBetweenSpeechBubbleLetters;
				_currentCharIndex++;
			}
			
			int j = 0;
			int localIndex = 0; int sumSoFar = 0;
			for (int i = 0; i < _lines.Length; i++) {
				// Example: lines "HELLO" and "THERE" at index 7 show "HELLO" and "TH". Lines whose
				// local index is negative are left as they were.
				localIndex = _currentCharIndex - sumSoFar;
				
				if (localIndex >= 0) {
					if (localIndex < _lines[i].Length) {
						_currentLines[i] = _lines[i].Substring(0, localIndex);
					} else {
						_currentLines[i] = _lines[i];
					}
				}
				
				sumSoFar += _lines[i].Length;
			}
		}
	}
}
