// Stand-in for UnityEngine, written for this project: the value types, enums and Mathf the game uses.
namespace UnityEngine
{
	public struct Rect
	{
		float _x, _y, _width, _height;

		public Rect(float left, float top, float width, float height)
		{
			_x = left; _y = top; _width = width; _height = height;
		}

		public Rect(Rect source) : this(source._x, source._y, source._width, source._height) { }

		public float x { get { return _x; } set { _x = value; } }
		public float y { get { return _y; } set { _y = value; } }
		public float width { get { return _width; } set { _width = value; } }
		public float height { get { return _height; } set { _height = value; } }

		internal bool Holds(float px, float py)
		{
			return px >= _x && px < _x + _width && py >= _y && py < _y + _height;
		}

		public override string ToString()
		{
			// Prints the four numbers bare with at most two decimals, as in (10, 20.5, 100, 30);
			// Unity labels each field, as in (x:10.00, y:20.50, width:100.00, height:30.00).
			return string.Format(System.Globalization.CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##}, {3:0.##})", _x, _y, _width, _height);
		}
	}

	public struct Vector2
	{
		public float x, y;
		public Vector2(float x, float y) { this.x = x; this.y = y; }
	}

	public struct Vector3
	{
		public float x, y, z;
		public Vector3(float x, float y, float z) { this.x = x; this.y = y; this.z = z; }
	}

	public struct Color
	{
		public float r, g, b, a;
		public Color(float r, float g, float b, float a) { this.r = r; this.g = g; this.b = b; this.a = a; }
		public Color(float r, float g, float b) : this(r, g, b, 1f) { }

		public static Color black { get { return new Color(0, 0, 0, 1); } }
		public static Color white { get { return new Color(1, 1, 1, 1); } }
		public static Color yellow { get { return new Color(1, 0.92f, 0.016f, 1); } }
		public static Color red { get { return new Color(1, 0, 0, 1); } }
	}

	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }

	public enum KeyCode { None = 0, Return = 13 }

	public static class Mathf
	{
		public const float PI = 3.14159274f;
	}
}
