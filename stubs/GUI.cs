// Stand-in for UnityEngine, written for this project: immediate-mode GUI calls are recorded for the
// frame (nothing is drawn); GUI.Button answers the host's pending click.
using System;

namespace UnityEngine
{
	// One recorded GUI call of a frame.
	public class GUICall
	{
		public string kind;     // Label, Button, Box, DrawTexture
		public Rect rect;
		public string text;
		public string texture;

		public override string ToString()
		{
			return kind + " " + rect + " " + (kind == "DrawTexture" ? texture : "\"" + text + "\"");
		}
	}

	public static class GUI
	{
		static void Record(string kind, Rect rect, string text, Texture image)
		{
			EngineRuntime.frameGUI.Add(new GUICall { kind = kind, rect = rect, text = text, texture = ReferenceEquals(image, null) ? null : image.name });
		}

		public static void Label(Rect position, string text, GUIStyle style) { Record("Label", position, text, null); }

		public static void Box(Rect position, string text, GUIStyle style) { Record("Box", position, text, null); }

		public static bool Button(Rect position, string text, GUIStyle style)
		{
			Record("Button", position, text, null);
			return Input.TakeClick(position);
		}

		public static void DrawTexture(Rect position, Texture image) { Record("DrawTexture", position, null, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend) { DrawTexture(position, image); }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode, bool alphaBlend, float imageAspect) { DrawTexture(position, image); }
	}

	public static class GUIUtility
	{
		// No GUI matrix here: the rotated calls are recorded with their unrotated rects.
		public static void RotateAroundPivot(float angle, Vector2 pivotPoint) { }
	}

	public class GUIContent
	{
		public string text;
		public GUIContent(string text) { this.text = text; }
	}

	public class GUIStyleState
	{
		public Texture2D background { get; set; }
		public Color textColor { get; set; }
	}

	public class GUIStyle
	{
		public GUIStyleState normal { get; set; } = new GUIStyleState();
		public TextAnchor alignment { get; set; }
		public Font font { get; set; }

		public static GUIStyle none { get { return new GUIStyle(); } }

		// Measured from the text and the font size: the trailing number of the font's name, 16 when none.
		public Vector2 CalcSize(GUIContent content)
		{
			int size = 16;
			if (font != null)
			{
				string n = font.name ?? "";
				int i = n.Length;
				while (i > 0 && char.IsDigit(n[i - 1])) i--;
				if (i < n.Length) size = int.Parse(n.Substring(i));
			}
			string[] lines = (content == null || content.text == null ? "" : content.text).Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			return new Vector2(longest * size * 0.5f, lines.Length * size * 1.2f);
		}
	}
}
