// Stand-in for UnityEngine, written for this project: Input and Screen, held and set by the host.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly Dictionary<string, float> held = new Dictionary<string, float>();
		static readonly HashSet<string> pendingKeys = new HashSet<string>();
		static readonly HashSet<string> frameKeys = new HashSet<string>();
		static float mouseX, mouseY;                  // GUI coordinates, top-left origin
		static float pendingDX, pendingDY, frameDX, frameDY;
		static bool pendingClick, frameClick, clickTaken;
		static float clickX, clickY;

		// ---- host side ----
		public static void HostSetAxis(string name, float v)
		{
			if (v == 0) held.Remove(name); else held[name] = v;
		}

		public static void HostPressKey(string name) { pendingKeys.Add(name); }

		public static void HostMoveMouse(float guiX, float guiY)
		{
			pendingDX += guiX - mouseX;
			pendingDY += mouseY - guiY;
			mouseX = guiX; mouseY = guiY;
		}

		// The pointer goes there and is released in the next frame.
		public static void HostClick(float guiX, float guiY)
		{
			HostMoveMouse(guiX, guiY);
			pendingClick = true;
			clickX = guiX; clickY = guiY;
		}

		internal static void Reset()
		{
			held.Clear(); pendingKeys.Clear(); frameKeys.Clear();
			mouseX = mouseY = pendingDX = pendingDY = frameDX = frameDY = 0;
			pendingClick = frameClick = clickTaken = false;
		}

		internal static void BeginFrame()
		{
			frameKeys.Clear(); frameKeys.UnionWith(pendingKeys); pendingKeys.Clear();
			frameDX = pendingDX; frameDY = pendingDY; pendingDX = pendingDY = 0;
			frameClick = pendingClick; pendingClick = false; clickTaken = false;
		}

		internal static void EndFrame()
		{
			frameKeys.Clear();
			frameDX = frameDY = 0;
			frameClick = false;
		}

		// The first button of the frame under the click takes it.
		internal static bool TakeClick(Rect r)
		{
			if (!frameClick || clickTaken || !r.Holds(clickX, clickY)) return false;
			clickTaken = true;
			return true;
		}

		// ---- game side ----
		public static float GetAxis(string axisName)
		{
			if (axisName == "Mouse X") return frameDX;
			if (axisName == "Mouse Y") return frameDY;
			float v;
			return held.TryGetValue(axisName, out v) ? v : 0f;
		}

		public static bool GetButton(string buttonName) { return held.ContainsKey(buttonName); }

		/// <summary>
		/// True only in the frame in which the host pressed the key, whereas Unity's GetKey stays
		/// true for as long as the key is held down.
		/// </summary>
		public static bool GetKey(KeyCode key) { return frameKeys.Contains(key.ToString().ToLowerInvariant()); }

		public static bool GetKeyDown(string name) { return frameKeys.Contains(name); }

		/// <summary>
		/// Reports only button 0, and only in a frame that took a host click; Unity reports the
		/// release of any mouse button.
		/// </summary>
		public static bool GetMouseButtonUp(int button) { return button == 0 && frameClick; }

		public static Vector3 mousePosition { get { return new Vector3(mouseX, Screen.height - mouseY, 0); } }
	}

	public static class Screen
	{
		static int _width = 1024, _height = 768;

		public static int width { get { return _width; } }
		public static int height { get { return _height; } }

		public static void HostSetSize(int w, int h) { _width = w; _height = h; }
	}
}
