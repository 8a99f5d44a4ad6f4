using UnityEngine;

/*
 * Helpers for the tabs the menus are built from: a black tab is drawn in the outer rect, then the
 * coloured tab in the inner rect, leaving a thin black frame. Use them as GUIHelper.X(rect) or rect.X().
 */

public static class GUIHelper {
	
	//The black frame, as a share of the tab's shorter side
	private const float TAB_FRAME = 0.06f;
	//Space kept between a caption and the edge of its tab, as a share of the inner height
	private const float CAPTION_PADDING = 0.1f;
	
	public static Rect InnerTabRectFromOuter(this Rect outer)
	{
		float frame = ((outer.width < outer.height) ? outer.width : outer.height) * TAB_FRAME;
		if (frame < 1.0f) {
			frame = 1.0f;
		}
		
		return new Rect(outer.x + frame, outer.y + frame, System.Math.Max(outer.width - frame * 2.0f, 0.0f), System.Math.Max(outer.height - frame * 2.0f, 0.0f));
	}
	
	public static Rect TextRectFromCaptionRect(this Rect caption)
	{
		Rect inner = InnerTabRectFromOuter(caption);
		float padding = inner.height * CAPTION_PADDING;
		
		return new Rect(inner.x + padding, inner.y + padding, System.Math.Max(inner.width - padding * 2.0f, 0.0f), System.Math.Max(inner.height - padding * 2.0f, 0.0f));
	}
}
