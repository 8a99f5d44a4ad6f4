// The host's part: Unity's build settings (the scene table), a loop that runs frames in real time,
// and the typed commands of README.md. Used by the example program and by the tests.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Threading;
using UnityEngine;

public class Host
{
	// Scene name -> the script the scene holds (looked up by name in the game assembly).
	public static readonly Dictionary<string, string> Scenes = new Dictionary<string, string> {
		{ "warning scene", "WarningScreenBehaviour" },
		{ "company logo", "TitleScreenBehaviour" },
		{ "World Map Scene", "WorldMapSceneBehaviour" },
		{ "rpg scene", "RPGSceneManager" },
		{ "options scene", "OptionsBehaviour" },
		{ "credits scene", "CreditsScreenBehaviour" },
		{ "test scene", "Main" },
	};

	/// <summary>
	/// About 0.0167 s per frame, so Wait(1) runs close to 60 frames.
	/// </summary>
	const double FrameSeconds = 1.0 / 60;

	public Host(string prefsFile = null)
	{
		// The runtime is shared and static, so every new Host starts it over and drops whatever an
		// earlier Host left in it.
		EngineRuntime.Reset();
		EngineRuntime.SceneResolver = SceneScript;
		if (prefsFile != null) PlayerPrefs.HostUseFile(prefsFile);
	}

	// A scene of the table, or any MonoBehaviour class of the game opened as a one-script scene.
	static Type SceneScript(string name)
	{
		string typeName;
		// A name missing from the table is taken as a type name, so a test can load
		// "MainMenuBehaviour" directly.
		if (!Scenes.TryGetValue(name, out typeName)) typeName = name;
		Type t = typeof(RPGSceneManager).Assembly.GetType(typeName);
		// An unknown name, or a type that is not a MonoBehaviour, resolves to null.
		return t != null && t.IsSubclassOf(typeof(MonoBehaviour)) ? t : null;
	}

	public void Start()
	{
		EngineRuntime.LoadSceneNow("warning scene");
		Frame();
	}

	public void Frame() { EngineRuntime.RunFrame(); }

	// Frames for the given seconds of real time, about 60 a second; at least one.
	public void Wait(double seconds)
	{
		DateTime end = DateTime.Now.AddSeconds(seconds);
		// A do-while loop, so even zero or negative seconds runs one frame.
		do
		{
			// The deadline is taken before the frame, so the frame's own run time counts toward
			// its 1/60 s. A frame slower than that gets no sleep at all.
			DateTime next = DateTime.Now.AddSeconds(FrameSeconds);
			Frame();
			TimeSpan rest = next - DateTime.Now;
			if (rest > TimeSpan.Zero) Thread.Sleep(rest);
		} while (DateTime.Now < end);
	}

	public void Load(string name)
	{
		EngineRuntime.LoadSceneNow(name);
		Frame();
	}

	// Clicks the centre of the last frame's first on-screen button whose caption, or a label drawn within it, holds text.
	public bool Click(string text)
	{
		foreach (GUICall b in EngineRuntime.LastFrameGUI)
		{
			// A button slid off the screen cannot be clicked by a player.
			float cx = b.rect.x + b.rect.width / 2, cy = b.rect.y + b.rect.height / 2;
			// Only the centre is tested: a button half off screen still counts if its centre is on
			// it.
			if (b.kind != "Button" || cx < 0 || cy < 0 || cx >= Screen.width || cy >= Screen.height) continue;
			bool hit = b.text != null && b.text.Contains(text);
			// The first button in draw order that matches wins, whether its own caption holds the
			// text or a label centred in it does.
			foreach (GUICall l in EngineRuntime.LastFrameGUI)
				if (!hit && l.kind == "Label" && l.text != null && l.text.Contains(text) && Within(l.rect, b.rect)) hit = true;
			if (hit)
			{
				ClickAt(cx, cy);
				return true;
			}
		}
		EngineRuntime.Print("No button with \"" + text + "\"");
		// A miss still runs one frame, like a hit does.
		Frame();
		return false;
	}

	// The label's centre lies in the button.
	static bool Within(Rect label, Rect button)
	{
		float cx = label.x + label.width / 2, cy = label.y + label.height / 2;
		// Edges are inclusive, so a label centred exactly on the border matches.
		return cx >= button.x && cx <= button.x + button.width && cy >= button.y && cy <= button.y + button.height;
	}

	// The click frame, then the frame that shows its answer (what ScreenText reads).
	public void ClickAt(float x, float y)
	{
		Input.HostClick(x, y);
		Frame();
		Frame();
	}

	public void Axis(string name, float v)
	{
		Input.HostSetAxis(name, v);
		Frame();
	}

	// The key's frame, then the frame that shows its answer.
	public void Key(string name)
	{
		Input.HostPressKey(name);
		Frame();
		Frame();
	}

	public void Mouse(float x, float y)
	{
		Input.HostMoveMouse(x, y);
		Frame();
	}

	// Each label and button of the last frame (all: textures and boxes too).
	public string ScreenText(bool all = false)
	{
		StringBuilder sb = new StringBuilder();
		foreach (GUICall c in EngineRuntime.LastFrameGUI)
		{
			bool shown = c.kind == "Button" || (c.kind == "Label" && (all || !string.IsNullOrEmpty(c.text)));
			if (!shown && !all) continue;
			// Newlines are escaped so each GUI call stays on one output line, which is why tests
			// look for "Cedar\\nRubber Sap".
			string what = c.kind == "DrawTexture" ? (c.texture ?? "null") : "\"" + (c.text ?? "").Replace("\n", "\\n") + "\"";
			sb.AppendLine(c.kind + " " + c.rect + " " + what);
		}
		return sb.ToString();
	}

	// The live GameObjects: name, position, active, playing.
	public string Objects()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in EngineRuntime.GameObjects)
		{
			Vector3 p = go.transform.position;
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "{0} ({1:0.##}, {2:0.##}, {3:0.##}) {4}{5}",
				go.name, p.x, p.y, p.z, go.active ? "active" : "inactive", go.audio.isPlaying ? " playing" : ""));
		}
		return sb.ToString();
	}

	public void Quit() { PlayerPrefs.HostWrite(); }

	// Runs one command line of README.md; returns what it prints (screen, objects), or "".
	public string Execute(string commandLine)
	{
		string line = commandLine.Trim();
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp);
		string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd)
		{
			case "wait": Wait(Num(rest)); return "";
			// screen and objects first run a frame, so they report the state after every earlier
			// command.
			case "screen": Frame(); return ScreenText(rest == "all");
			case "click": Click(rest); return "";
			// Needs two numbers after the command, or the index throws.
			case "clickat": { string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries); ClickAt(Num(a[0]), Num(a[1])); return ""; }
			case "axis":
			{
				// The name may hold spaces ("Win Joy A Button"): the value is the last word.
				int k = rest.LastIndexOf(' ');
				// Needs a space between name and value, or Substring gets -1 and throws.
				Axis(rest.Substring(0, k).Trim(), Num(rest.Substring(k + 1)));
				return "";
			}
			case "key": Key(rest); return "";
			case "mouse": { string[] a = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries); Mouse(Num(a[0]), Num(a[1])); return ""; }
			case "load": Load(rest); return "";
			case "objects": Frame(); return Objects();
			case "quit": Quit(); return "";
			default: return "Unknown command: " + line + Environment.NewLine;
		}
	}

	/// <summary>
	/// Invariant culture reads "0.5" the same under any locale; text that is not a number throws
	/// FormatException.
	/// </summary>
	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }
}
