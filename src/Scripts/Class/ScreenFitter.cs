using UnityEngine;

/*
 * Works out where everything goes for the current screen size, so every scene just reads its rects
 * from here. The menus keep to a 4:3 area in the middle of the screen: a wider screen gets a border
 * (borderWidth) down each side. Call updateCalculations every frame, it only redoes the sums when the
 * screen size changes.
 */

public class ScreenFitter {
	
	private static ScreenFitter instance;
	
	//Time the RPG buttons, NPC and speech bubble take to slide on or off, in ticks
	private const float SLIDE_TIME = 3000000.0f;
	//Most hearts the HUD can show - each heart is two health
	private const int MAX_HEARTS = 10;
	//The biggest speech bubble template never holds fewer lines than this, however small the screen
	private const int MIN_SPEECH_BUBBLE_LINES = 8;
	
	//The screen size the sums were last done for
	private int calculatedWidth = -1;
	private int calculatedHeight = -1;
	//The screen size the speech bubble templates were last laid out for
	private int speechBubbleLayoutWidth = -1;
	private int speechBubbleLayoutHeight = -1;
	
	public float borderWidth;
	
	#region RPG Scene
	public Rect RPGBGRect;
	
	public float rpgButtonWidth;
	public float rpgButtonHeight;
	public float[] rpgButtonShowingXs = new float[6];
	public float[] rpgButtonShowingYs = new float[6];
	public float[] rpgButtonHiddenXs = new float[6];
	public float[] rpgButtonHiddenYs = new float[6];
	public float rpgButtonPixelsPerTick;
	
	public float rpgNPCWidth;
	public float rpgNPCHeight;
	public float rpgNPCShowingX;
	public float rpgNPCHiddenX;
	public float rpgNPCPixelsPerTick;
	
	public float rpgSpeechBubbleWidth;
	public float rpgSpeechBubbleHeight;
	public float rpgSpeechBubbleShowingX;
	public float rpgSpeechBubbleShowingY;
	public float rpgSpeechBubbleHiddenY;
	public float rpgSpeechBubblePixelsPerTick;
	
	public float rpgSpeechTextX;
	public float rpgSpeechTextY;
	public float rpgSpeechTextWidth;
	public float rpgSpeechTextHeight;
	
	public float rpgTipTextX;
	public float rpgTipTextY;
	public float rpgTipTextWidth;
	public float rpgTipTextHeight;
	
	public float areaCaptionTitleX;
	public float areaCaptionTitleY;
	public float areaCaptionTitleWidth;
	public float areaCaptionTitleHeight;
	
	public float missionDilemmaTitleX;
	public float missionDilemmaTitleY;
	public float missionDilemmaTitleWidth;
	public float missionDilemmaTitleHeight;
	#endregion
	
	#region Quest Status
	public float questStatusBoxX;
	public float questStatusBoxY;
	public float questStatusBoxWidth;
	public float questStatusBoxHeight;
	
	public float questStatusTitleX;
	public float questStatusTitleY;
	public float questStatusTitleWidth;
	public float questStatusTitleHeight;
	
	public Rect questStatusSubTitleRect;
	
	public float questStatusBodyX;
	public float questStatusBodyY;
	public float questStatusBodyWidth;
	public float questStatusBodyHeight;
	
	public Rect questStatusLootTipRect;
	public Rect questStatusLootTipImageRect;
	public Rect questStatusLootTipCaptionRect;
	
	public float questStatusButtonX;
	public float questStatusButtonY;
	public float questStatusButtonWidth;
	public float questStatusButtonHeight;
	
	//Kept half a width to the left: the caller moves it across by half its width
	public Rect questCompleteOKRect;
	#endregion
	
	#region Mission End
	public Rect missionEndTitleRect;
	public Rect missionEndScoreRect;
	public Rect missionCompleteScoreCaptionRect;
	public Rect missionCompleteScoreMedalRect;
	public Rect missionEndCoinsRect;
	public Rect missionEndLootRect;
	public Rect missionEndUnlocksRect;
	public Rect missionEndWithUnlocksOKRect;
	public Rect missionEndNoUnlocksOKRect;
	public Rect missionFailedOKRect;
	
	public Rect missionEndShareBackRect;
	public Rect likeOrFollowStatusRect;
	public Rect cancelLikeButtonRect;
	#endregion
	
	#region Shop And Inventory
	public Rect questTitleButtonRect;
	public Rect inventoryTitleButtonRect;
	//Three item rows, then the page label
	public Rect[] inventoryItemButtonRects = new Rect[4];
	public Rect inventoryPreviousPageButtonRect;
	public Rect inventoryNextPageButtonRect;
	public Rect inventoryDoneButtonRect;
	public Rect inventoryCoinsReadoutRect;
	
	public Rect inventorySaleDilemmaRect;
	public Rect inventorySaleDilemmaTitleRect;
	public Rect inventorySaleDilemmaQuantityRect;
	public Rect inventorySaleDilemmaPreviousRect;
	public Rect inventorySaleDilemmaNextRect;
	public Rect inventorySaleDilemmaYesRect;
	public Rect inventorySaleDilemmaNoRect;
	public Rect inventorySaleDilemmaOKRect;
	#endregion
	
	#region World Map
	//Title, Forest, City, Ocean, news
	public Rect[] worldMapBasicTabRects = new Rect[5];
	#endregion
	
	#region Shooter HUD
	public bool hudIsHorizontal;
	public Rect topHUDRect;
	public Rect leftHUDRect;
	public Rect rightHUDRect;
	public Rect[] whiteBorderRects = new Rect[2];
	//In the frame turned 90 degrees about the bottom left corner
	public Rect scoreReadoutRect;
	public Rect[] healthHeartRects = new Rect[MAX_HEARTS];
	
	public float pauseButtonX;
	public float pauseButtonY;
	public float pauseButtonWidth;
	public float pauseButtonHeight;
	
	public float invisiblePauseButtonX;
	public float invisiblePauseButtonY;
	public float invisiblePauseButtonWidth;
	public float invisiblePauseButtonHeight;
	
	public float risingReadoutX;
	public float risingReadoutY;
	public float risingReadoutShadowX;
	public float risingReadoutShadowY;
	public float risingReadoutWidth;
	public float risingReadoutHeight;
	#endregion
	
	private ScreenFitter()
	{
	}
	
	public static ScreenFitter getInstance()
	{
		if (instance == null) {
			instance = new ScreenFitter();
			instance.updateCalculations();
		}
		return instance;
	}
	
	public void updateCalculations()
	{
		if (Screen.width != calculatedWidth || Screen.height != calculatedHeight) {
			calculatedWidth = Screen.width;
			calculatedHeight = Screen.height;
			
			calculateRPGScene();
			calculateQuestStatus();
			calculateMissionEnd();
			calculateShopAndInventory();
			calculateWorldMap();
			calculateHUD();
		}
		
		//The speech bubble templates measure text with the speech bubble font, so they wait until the styles are built
		if ((Screen.width != speechBubbleLayoutWidth || Screen.height != speechBubbleLayoutHeight) && GlobalStyles.getInstance().speechBubbleStyles != null) {
			speechBubbleLayoutWidth = Screen.width;
			speechBubbleLayoutHeight = Screen.height;
			
			layoutSpeechBubbles();
		}
	}
	
	//Width of the 4:3 area the menus are laid out in
	private float playWidth()
	{
		float fourByThreeWidth = Screen.height * 4.0f / 3.0f;
		return (Screen.width > fourByThreeWidth) ? fourByThreeWidth : Screen.width;
	}
	
	private void calculateRPGScene()
	{
		float width = playWidth();
		borderWidth = (Screen.width - width) / 2.0f;
		
		float left = borderWidth;
		float margin = Screen.height * 0.025f;
		//The scene, NPC and speech bubble get the top two thirds, the buttons the bottom third
		float sceneHeight = Screen.height * 2.0f / 3.0f;
		
		RPGBGRect = new Rect(0, 0, Screen.width, Screen.height);
		
		//Buttons: 0-2 down the left column, 3-5 down the right. Each column slides in from its own side.
		rpgButtonWidth = (width - margin * 3.0f) / 2.0f;
		rpgButtonHeight = (Screen.height / 3.0f - margin * 4.0f) / 3.0f;
		
		float buttonSlideDistance = left + margin * 2.0f + rpgButtonWidth;
		
		for (int i = 0; i < 6; i++) {
			int column = i / 3;
			int row = i % 3;
			
			rpgButtonShowingXs[i] = left + margin + column * (rpgButtonWidth + margin);
			rpgButtonShowingYs[i] = sceneHeight + margin + row * (rpgButtonHeight + margin);
			
			if (column == 0) {
				rpgButtonHiddenXs[i] = rpgButtonShowingXs[i] - buttonSlideDistance;
			} else {
				rpgButtonHiddenXs[i] = rpgButtonShowingXs[i] + buttonSlideDistance;
			}
			rpgButtonHiddenYs[i] = rpgButtonShowingYs[i];
		}
		rpgButtonPixelsPerTick = buttonSlideDistance / SLIDE_TIME;
		
		//NPC stands on the right, and slides in from the right edge
		rpgNPCWidth = width * 0.35f;
		rpgNPCHeight = sceneHeight * 0.9f;
		rpgNPCShowingX = left + width - rpgNPCWidth - margin;
		rpgNPCHiddenX = Screen.width;
		rpgNPCPixelsPerTick = (rpgNPCHiddenX - rpgNPCShowingX) / SLIDE_TIME;
		
		//Speech bubble fills the rest of the top, and drops in from above
		rpgSpeechBubbleShowingX = left + margin;
		rpgSpeechBubbleShowingY = margin;
		rpgSpeechBubbleWidth = width - rpgNPCWidth - margin * 3.0f;
		rpgSpeechBubbleHeight = sceneHeight * 0.85f;
		rpgSpeechBubbleHiddenY = -rpgSpeechBubbleHeight - margin;
		rpgSpeechBubblePixelsPerTick = (rpgSpeechBubbleShowingY - rpgSpeechBubbleHiddenY) / SLIDE_TIME;
		
		//Speech text: centred in the bubble once drawn 20 bigger, with room to spare for the OUYA's drop of a tenth of the screen
		float speechTextDrawnWidth = rpgSpeechBubbleWidth * 0.8f;
		float speechTextDrawnHeight = (rpgSpeechBubbleHeight - Screen.height * 0.2f) * 0.9f;
		rpgSpeechTextWidth = System.Math.Max(speechTextDrawnWidth - 20.0f, 0.0f);
		rpgSpeechTextHeight = System.Math.Max(speechTextDrawnHeight - 20.0f, 0.0f);
		rpgSpeechTextX = rpgSpeechBubbleShowingX + (rpgSpeechBubbleWidth - speechTextDrawnWidth) / 2.0f;
		rpgSpeechTextY = rpgSpeechBubbleShowingY + (rpgSpeechBubbleHeight - speechTextDrawnHeight) / 2.0f;
		
		//Name of the area, across the top
		areaCaptionTitleX = left + width * 0.25f;
		areaCaptionTitleY = margin;
		areaCaptionTitleWidth = width * 0.5f;
		areaCaptionTitleHeight = Screen.height * 0.1f;
		
		//Tip box, under the area name
		rpgTipTextX = left + width * 0.3f;
		rpgTipTextY = areaCaptionTitleY + areaCaptionTitleHeight + margin;
		rpgTipTextWidth = width * 0.4f;
		rpgTipTextHeight = Screen.height * 0.3f;
		
		//Mission info fills the top
		missionDilemmaTitleX = left + width * 0.1f;
		missionDilemmaTitleY = margin;
		missionDilemmaTitleWidth = width * 0.8f;
		missionDilemmaTitleHeight = sceneHeight - margin * 2.0f;
	}
	
	private void calculateQuestStatus()
	{
		float width = playWidth();
		float padding = Screen.height * 0.03f;
		
		questStatusBoxX = borderWidth + width * 0.1f;
		questStatusBoxY = Screen.height * 0.05f;
		questStatusBoxWidth = width * 0.8f;
		questStatusBoxHeight = Screen.height * 0.9f;
		
		float innerX = questStatusBoxX + padding;
		float innerWidth = questStatusBoxWidth - padding * 2.0f;
		float y = questStatusBoxY + padding;
		
		//Title, the quest's name, then what it is about
		questStatusTitleX = innerX;
		questStatusTitleY = y;
		questStatusTitleWidth = innerWidth;
		questStatusTitleHeight = Screen.height * 0.08f;
		y += questStatusTitleHeight;
		
		questStatusSubTitleRect = new Rect(innerX, y, innerWidth, Screen.height * 0.07f);
		y += questStatusSubTitleRect.height + Screen.height * 0.01f;
		
		questStatusBodyX = innerX;
		questStatusBodyY = y;
		questStatusBodyWidth = innerWidth;
		questStatusBodyHeight = Screen.height * 0.34f;
		y += questStatusBodyHeight + Screen.height * 0.02f;
		
		//The loot tip: the sack on the left, the words beside it
		questStatusLootTipRect = new Rect(innerX, y, innerWidth, Screen.height * 0.14f);
		float tipInset = questStatusLootTipRect.height * 0.1f;
		float sackSide = questStatusLootTipRect.height - tipInset * 2.0f;
		questStatusLootTipImageRect = new Rect(innerX + tipInset, y + tipInset, sackSide, sackSide);
		questStatusLootTipCaptionRect = new Rect(innerX + tipInset * 2.0f + sackSide, y, innerWidth - sackSide - tipInset * 3.0f, questStatusLootTipRect.height);
		y += questStatusLootTipRect.height + Screen.height * 0.04f;
		
		//OK, in the middle at the bottom
		questStatusButtonWidth = questStatusBoxWidth * 0.3f;
		questStatusButtonHeight = Screen.height * 0.1f;
		questStatusButtonX = questStatusBoxX + (questStatusBoxWidth - questStatusButtonWidth) / 2.0f;
		questStatusButtonY = y;
		
		questCompleteOKRect = new Rect(questStatusButtonX - questStatusButtonWidth / 2.0f, questStatusButtonY, questStatusButtonWidth, questStatusButtonHeight);
	}
	
	private void calculateMissionEnd()
	{
		float width = playWidth();
		float gap = Screen.height * 0.02f;
		
		//Stacked down the screen: title, score, coins, loot, unlocks, OK
		float x = borderWidth + width * 0.1f;
		float tabWidth = width * 0.8f;
		float okWidth = tabWidth * 0.3f;
		float okHeight = Screen.height * 0.08f;
		float okX = x + (tabWidth - okWidth) / 2.0f;
		
		missionEndTitleRect = new Rect(x, Screen.height * 0.05f, tabWidth, Screen.height * 0.1f);
		missionEndScoreRect = new Rect(x, missionEndTitleRect.y + missionEndTitleRect.height + gap, tabWidth, Screen.height * 0.15f);
		missionEndCoinsRect = new Rect(x, missionEndScoreRect.y + missionEndScoreRect.height + gap, tabWidth, Screen.height * 0.1f);
		missionEndLootRect = new Rect(x, missionEndCoinsRect.y + missionEndCoinsRect.height + gap, tabWidth, Screen.height * 0.2f);
		missionEndUnlocksRect = new Rect(x, missionEndLootRect.y + missionEndLootRect.height + gap, tabWidth, Screen.height * 0.1f);
		
		missionEndWithUnlocksOKRect = new Rect(okX, missionEndUnlocksRect.y + missionEndUnlocksRect.height + gap, okWidth, okHeight);
		missionEndNoUnlocksOKRect = new Rect(okX, missionEndUnlocksRect.y, okWidth, okHeight);
		missionFailedOKRect = new Rect(okX, missionEndLootRect.y, okWidth, okHeight);
		
		//The score sits in the middle of its tab, the medal on the right
		float medalInset = missionEndScoreRect.height * 0.15f;
		float medalSide = missionEndScoreRect.height - medalInset * 2.0f;
		missionCompleteScoreMedalRect = new Rect(missionEndScoreRect.x + missionEndScoreRect.width - medalInset - medalSide, missionEndScoreRect.y + medalInset, medalSide, medalSide);
		missionCompleteScoreCaptionRect = new Rect(x + medalInset + medalSide, missionEndScoreRect.y, tabWidth - (medalInset + medalSide) * 2.0f, missionEndScoreRect.height);
		
		//Sharing: the score and coins tabs become the buttons, Back goes under them
		missionEndShareBackRect = new Rect(okX, missionEndLootRect.y, okWidth, okHeight);
		likeOrFollowStatusRect = new Rect(x, missionEndCoinsRect.y, tabWidth, Screen.height * 0.15f);
		cancelLikeButtonRect = new Rect(okX, likeOrFollowStatusRect.y + likeOrFollowStatusRect.height + gap, okWidth, okHeight);
	}
	
	private void calculateShopAndInventory()
	{
		//Six rows in the top two thirds of the 4:3 area, as the shop lays out its own buttons
		float margin = Screen.height * 0.666667f * 0.025f;
		float rowHeight = (Screen.height * 0.666667f - margin * 7.0f) / 6.0f;
		float x = borderWidth + margin;
		float width = playWidth() - margin * 2.0f;
		float halfWidth = (width - margin) / 2.0f;
		float arrowWidth = rowHeight * 2.0f;
		float[] rowY = new float[6];
		
		for (int i = 0; i < 6; i++) {
			rowY[i] = margin + i * (rowHeight + margin);
		}
		
		//Row 0: the two title tabs
		questTitleButtonRect = new Rect(x, rowY[0], halfWidth, rowHeight);
		inventoryTitleButtonRect = new Rect(x + halfWidth + margin, rowY[0], halfWidth, rowHeight);
		
		//Rows 1-3: the items
		for (int i = 0; i < 3; i++) {
			inventoryItemButtonRects[i] = new Rect(x, rowY[i+1], width, rowHeight);
		}
		
		//Row 4: previous page, page label, next page
		inventoryPreviousPageButtonRect = new Rect(x, rowY[4], arrowWidth, rowHeight);
		inventoryItemButtonRects[3] = new Rect(x + arrowWidth + margin, rowY[4], width - (arrowWidth + margin) * 2.0f, rowHeight);
		inventoryNextPageButtonRect = new Rect(x + width - arrowWidth, rowY[4], arrowWidth, rowHeight);
		
		//Row 5: done and the credits
		inventoryDoneButtonRect = new Rect(x, rowY[5], halfWidth, rowHeight);
		inventoryCoinsReadoutRect = new Rect(x + halfWidth + margin, rowY[5], halfWidth, rowHeight);
		
		//The sale dialog covers rows 0-4, leaving Done and the credits showing
		inventorySaleDilemmaRect = new Rect(x, rowY[0], width, rowY[4] + rowHeight - rowY[0]);
		
		float innerX = x + margin * 2.0f;
		float innerWidth = width - margin * 4.0f;
		float innerHalfWidth = (innerWidth - margin) / 2.0f;
		float okWidth = innerWidth * 0.3f;
		
		inventorySaleDilemmaTitleRect = new Rect(innerX, rowY[1], innerWidth, rowHeight);
		inventorySaleDilemmaPreviousRect = new Rect(innerX, rowY[2], arrowWidth, rowHeight);
		inventorySaleDilemmaQuantityRect = new Rect(innerX + arrowWidth + margin, rowY[2], innerWidth - (arrowWidth + margin) * 2.0f, rowHeight);
		inventorySaleDilemmaNextRect = new Rect(innerX + innerWidth - arrowWidth, rowY[2], arrowWidth, rowHeight);
		inventorySaleDilemmaYesRect = new Rect(innerX, rowY[3], innerHalfWidth, rowHeight);
		inventorySaleDilemmaNoRect = new Rect(innerX + innerHalfWidth + margin, rowY[3], innerHalfWidth, rowHeight);
		inventorySaleDilemmaOKRect = new Rect(innerX + (innerWidth - okWidth) / 2.0f, rowY[3], okWidth, rowHeight);
	}
	
	private void calculateWorldMap()
	{
		float width = playWidth();
		float areaX = borderWidth + width * 0.1f;
		float areaWidth = width * 0.8f;
		float areaHeight = Screen.height * 0.16f;
		
		worldMapBasicTabRects[0] = new Rect(borderWidth + width * 0.2f, Screen.height * 0.04f, width * 0.6f, Screen.height * 0.12f);
		worldMapBasicTabRects[1] = new Rect(areaX, Screen.height * 0.2f, areaWidth, areaHeight);
		worldMapBasicTabRects[2] = new Rect(areaX, Screen.height * 0.4f, areaWidth, areaHeight);
		worldMapBasicTabRects[3] = new Rect(areaX, Screen.height * 0.6f, areaWidth, areaHeight);
		worldMapBasicTabRects[4] = new Rect(areaX, Screen.height * 0.8f, areaWidth, Screen.height * 0.14f);
	}
	
	private void calculateHUD()
	{
		float margin = Screen.height * 0.01f;
		float lineWidth = System.Math.Max(Screen.height * 0.004f, 1.0f);
		
		//A screen wider than 4:3 puts the HUD in the borders down the sides, otherwise it goes across the top
		hudIsHorizontal = borderWidth < Screen.height * 0.06f;
		
		//Same size as the score label along the top
		float barHeight = Screen.height * 0.0444f;
		topHUDRect = new Rect(0, 0, Screen.width, barHeight);
		leftHUDRect = new Rect(0, 0, borderWidth, Screen.height);
		rightHUDRect = new Rect(Screen.width - borderWidth, 0, borderWidth, Screen.height);
		
		if (hudIsHorizontal) {
			whiteBorderRects[0] = new Rect(0, barHeight, Screen.width, lineWidth);
			whiteBorderRects[1] = whiteBorderRects[0];
			
			//Hearts along the bar, left of the score
			float heartSide = barHeight * 0.8f;
			for (int i = 0; i < MAX_HEARTS; i++) {
				healthHeartRects[i] = new Rect(Screen.width / 6.0f + i * heartSide * 1.05f, barHeight * 0.1f, heartSide, heartSide);
			}
			
			//Pause button in the top left corner, just under the bar
			pauseButtonWidth = Screen.height * 0.08f;
			pauseButtonHeight = pauseButtonWidth;
			pauseButtonX = margin;
			pauseButtonY = barHeight + margin;
		} else {
			whiteBorderRects[0] = new Rect(borderWidth - lineWidth, 0, lineWidth, Screen.height);
			whiteBorderRects[1] = new Rect(Screen.width - borderWidth, 0, lineWidth, Screen.height);
			
			//Hearts down the right border
			float heartSide = System.Math.Min(borderWidth * 0.7f, Screen.height / 14.0f);
			for (int i = 0; i < MAX_HEARTS; i++) {
				healthHeartRects[i] = new Rect(Screen.width - borderWidth + (borderWidth - heartSide) / 2.0f, margin + i * heartSide * 1.05f, heartSide, heartSide);
			}
			
			//Pause button at the bottom of the right border
			pauseButtonWidth = System.Math.Min(borderWidth * 0.7f, Screen.height * 0.08f);
			pauseButtonHeight = pauseButtonWidth;
			pauseButtonX = Screen.width - borderWidth + (borderWidth - pauseButtonWidth) / 2.0f;
			pauseButtonY = Screen.height - pauseButtonHeight - margin;
		}
		
		//Score down the left border: this rect is turned 90 degrees about (0, Screen.height) when drawn
		scoreReadoutRect = new Rect(-Screen.height, Screen.height - borderWidth, Screen.height, borderWidth);
		
		//Something a bit bigger than the pause button to hit
		invisiblePauseButtonX = pauseButtonX - margin;
		invisiblePauseButtonY = pauseButtonY - margin;
		invisiblePauseButtonWidth = pauseButtonWidth + margin * 2.0f;
		invisiblePauseButtonHeight = pauseButtonHeight + margin * 2.0f;
		
		//Readouts are centred on where they rise from, with the shadow a touch down and right
		risingReadoutWidth = Screen.height * 0.25f;
		risingReadoutHeight = Screen.height * 0.06f;
		risingReadoutX = risingReadoutWidth / 2.0f;
		risingReadoutY = risingReadoutHeight / 2.0f;
		risingReadoutShadowX = risingReadoutX - Screen.height * 0.003f;
		risingReadoutShadowY = risingReadoutY - Screen.height * 0.003f;
	}
	
	/*
	 * Sets up the speech bubble templates for the bubble on this screen. The lines fit in an ellipse in
	 * the middle of the bubble, as many of them as the bubble is high.
	 */
	private void layoutSpeechBubbles()
	{
		GlobalStyles styles = GlobalStyles.getInstance();
		float lineHeight = styles.speechBubbleStyles[GlobalStyles.SPEECH_BUBBLE].CalcSize(new GUIContent("Ag")).y;
		if (lineHeight <= 0.0f) {
			lineHeight = styles.fontSizes[GlobalStyles.SPEECH_BUBBLE] * 1.25f;
		}
		
		float textWidth = rpgSpeechBubbleWidth * 0.8f;
		float textHeight = rpgSpeechBubbleHeight * 0.8f;
		
		//Template i holds i lines, so one more template than the lines that fit
		int maxLines = (int)(textHeight / lineHeight) + 1;
		if (maxLines < MIN_SPEECH_BUBBLE_LINES + 1) {
			maxLines = MIN_SPEECH_BUBBLE_LINES + 1;
		}
		
		SpeechBubbleManager.init(lineHeight, textWidth / textHeight, maxLines, rpgSpeechBubbleShowingX + rpgSpeechBubbleWidth / 2.0f, rpgSpeechBubbleShowingY + rpgSpeechBubbleHeight / 2.0f);
	}
}
