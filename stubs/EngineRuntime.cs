// Stand-in for UnityEngine, written for this project: the engine's frame loop and scene loading,
// driven by the host (example/Host.cs). Not a Unity API.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineRuntime
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static List<GUICall> frameGUI = new List<GUICall>();
		internal static string pendingLoad;

		// Scene name -> the MonoBehaviour type that the scene holds (null: not in the build).
		public static Func<string, Type> SceneResolver;
		public static string CurrentScene { get; private set; }
		public static List<GUICall> LastFrameGUI { get; private set; } = new List<GUICall>();
		public static readonly StringBuilder Transcript = new StringBuilder();

		// The live GameObjects of the running scene.
		public static List<GameObject> GameObjects { get { return new List<GameObject>(objects); } }

		public static void Print(string line)
		{
			Console.WriteLine(line);
			Transcript.AppendLine(line);
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Object.Destroy(go);
			objects.Clear();
			PlayerPrefs.Reset();
			Input.Reset();
			iTween.Reset();
			Screen.HostSetSize(1024, 768);
			pendingLoad = null;
			frameGUI = new List<GUICall>();
			LastFrameGUI = new List<GUICall>();
			CurrentScene = null;
			Transcript.Clear();
		}

		public static void LoadSceneNow(string name)
		{
			Type script = SceneResolver == null ? null : SceneResolver(name);
			if (script == null)
			{
				Print("Error: Level '" + name + "' (-1) couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (GameObject go in objects.ToArray())
				if (!go.keptOnLoad) Object.Destroy(go);
			CurrentScene = name;
			Print("Scene: " + name);
			new GameObject(script.Name, true).AddComponent(script);
		}

		public static void RunFrame()
		{
			Input.BeginFrame();
			frameGUI = new List<GUICall>();
			List<MonoBehaviour> scripts = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				foreach (Component c in go.components.ToArray())
					if (c is MonoBehaviour) scripts.Add((MonoBehaviour)c);

			foreach (MonoBehaviour s in scripts)
				if (Live(s) && !s.started) { s.started = true; Call(s, "Start"); }
			foreach (MonoBehaviour s in scripts)
				if (Live(s) && s.started) Call(s, "Update");
			foreach (MonoBehaviour s in scripts)
				if (Live(s) && s.started) Call(s, "OnGUI");
			LastFrameGUI = frameGUI;

			iTween.Advance();
			Input.EndFrame();

			if (pendingLoad != null)
			{
				string name = pendingLoad;
				pendingLoad = null;
				LoadSceneNow(name);
			}
		}

		static bool Live(MonoBehaviour s) { return !s.destroyed && s.gameObject != null && !s.gameObject.destroyed && s.gameObject.active; }

		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();

		// Calls a parameterless method by name, whatever its access, as Unity calls its messages.
		// An exception is printed and the frame goes on, as in Unity.
		internal static bool Call(Component target, string methodName)
		{
			Type type = target.GetType();
			MethodInfo m;
			if (!methods.TryGetValue((type, methodName), out m))
			{
				for (Type t = type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
					m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				methods[(type, methodName)] = m;
			}
			if (m == null) return false;
			try { m.Invoke(target, null); }
			catch (TargetInvocationException e) { Print("Exception in " + type.Name + "." + methodName + ": " + e.InnerException); }
			return true;
		}
	}
}
