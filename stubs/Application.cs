// Stand-in for UnityEngine, written for this project: Application, PlayerPrefs, Resources and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Application
	{
		// Happens at the end of the frame (EngineRuntime.RunFrame).
		public static void LoadLevel(string name) { EngineRuntime.pendingLoad = name; }

		// No browser here: the address is printed.
		public static void OpenURL(string url) { EngineRuntime.Print("OpenURL: " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { EngineRuntime.Print(message == null ? "Null" : message.ToString()); }
	}

	public static class PlayerPrefs
	{
		class Saved
		{
			public Dictionary<string, int> ints { get; set; } = new Dictionary<string, int>();
			public Dictionary<string, string> strings { get; set; } = new Dictionary<string, string>();
		}

		static Saved prefs = new Saved();
		static string file;

		public static void HostUseFile(string path)
		{
			file = path;
			string text = File.Exists(path) ? File.ReadAllText(path) : "";
			prefs = text.Trim().Length == 0 ? new Saved() : JsonSerializer.Deserialize<Saved>(text) ?? new Saved();
		}

		public static void HostWrite()
		{
			if (file != null) File.WriteAllText(file, JsonSerializer.Serialize(prefs, new JsonSerializerOptions { WriteIndented = true }));
		}

		internal static void Reset() { prefs = new Saved(); file = null; }

		public static int GetInt(string key) { return GetInt(key, 0); }
		public static int GetInt(string key, int defaultValue) { int v; return prefs.ints.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetInt(string key, int value) { prefs.strings.Remove(key); prefs.ints[key] = value; }

		public static string GetString(string key) { return GetString(key, ""); }
		public static string GetString(string key, string defaultValue) { string v; return prefs.strings.TryGetValue(key, out v) ? v : defaultValue; }
		public static void SetString(string key, string value) { prefs.ints.Remove(key); prefs.strings[key] = value; }

		public static void DeleteAll() { prefs = new Saved(); }
		/// <summary>
		/// Writes only to the file given to HostUseFile, and does nothing if none was given;
		/// Unity's Save always writes its preferences to disk.
		/// </summary>
		public static void Save() { HostWrite(); }
	}

	public static class Resources
	{
		static string root;

		// The build copies src/Assets/Resources beside the output; otherwise look upward for the source tree.
		static string Root()
		{
			if (root != null) return root;
			string beside = Path.Combine(AppContext.BaseDirectory, "Resources");
			if (Directory.Exists(beside)) return root = beside;
			foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
				for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
				{
					string p = Path.Combine(d.FullName, "src", "Assets", "Resources");
					if (Directory.Exists(p)) return root = p;
				}
			return root = beside;
		}

		// The blank placeholder typed by its extension, named after the path; null when there is none.
		public static Object Load(string path)
		{
			string basePath = Path.Combine(Root(), path);
			if (File.Exists(basePath + ".png")) return new Texture2D { name = path };
			if (File.Exists(basePath + ".ttf")) return new Font { name = path };
			if (File.Exists(basePath + ".prefab")) return new GameObject(path, false);
			if (File.Exists(basePath + ".wav")) return new AudioClip { name = path };
			return null;
		}
	}
}
