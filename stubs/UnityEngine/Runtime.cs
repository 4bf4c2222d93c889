// Stand-in for the Unity engine's runtime services: time, input, screen, application, logging,
// PlayerPrefs (kept in a file under persistentDataPath), Random (seedable) and Resources.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float deltaTime { get { return 1f / 60f; } }
		public static float time { get; private set; }
		public static int frameCount { get; private set; }
		internal static void Reset() { time = 0; frameCount = 0; }
		internal static void Advance() { frameCount++; time = frameCount * deltaTime; }
	}

	public static class Screen
	{
		static int[] Size()
		{
			string s = Environment.GetEnvironmentVariable("GAME_SCREEN");
			if (string.IsNullOrEmpty(s)) s = "1280x720";
			return s.Split('x').Select(int.Parse).ToArray();
		}
		public static int width { get { return Size()[0]; } }
		public static int height { get { return Size()[1]; } }
		/// <summary>The screen reports no density, as many Android devices do.</summary>
		public static float dpi { get { return 0f; } }
	}

	public static class Application
	{
		public static int targetFrameRate = -1;
		public static string loadedLevelName { get; internal set; }
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
				if (string.IsNullOrEmpty(path)) path = Path.Combine(Path.GetTempPath(), "game-data");
				Directory.CreateDirectory(path);
				return path;
			}
		}
		public static void LoadLevel(string name) { Engine.RequestLoad(name); }
		public static void OpenURL(string url) { Engine.Print("[url] " + url); }
	}

	public static class Debug
	{
#if DEBUG
		public static bool isDebugBuild { get { return true; } }
#else
		public static bool isDebugBuild { get { return false; } }
#endif
		public static void Log(object message) { Engine.Print("[log] " + message); }
		public static void LogWarning(object message) { Engine.Print("[warning] " + message); }
		public static void LogError(object message) { Engine.Print("[error] " + message); }
	}

	public class PlayerPrefsException : Exception
	{
		public PlayerPrefsException(string message) : base(message) { }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values = new Dictionary<string, string>();
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); } }

		internal static void Reload()
		{
			values = File.Exists(FilePath)
				? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
				: new Dictionary<string, string>();
		}
		static void Set(string key, string value)
		{
			values[key] = value;
			File.WriteAllText(FilePath, JsonSerializer.Serialize(values));
		}
		public static bool HasKey(string key) { return values.ContainsKey(key); }
		public static void SetString(string key, string value) { Set(key, value); }
		public static string GetString(string key) { return values.TryGetValue(key, out string v) ? v : ""; }
		public static void SetInt(string key, int value) { Set(key, value.ToString()); }
		public static int GetInt(string key) { return values.TryGetValue(key, out string v) && int.TryParse(v, out int i) ? i : 0; }
	}

	public static class Random
	{
		static System.Random rng = new System.Random();
		internal static void Reset()
		{
			string seed = Environment.GetEnvironmentVariable("GAME_SEED");
			rng = string.IsNullOrEmpty(seed) ? new System.Random() : new System.Random(int.Parse(seed));
		}
		/// <summary>Integer range: max is exclusive.</summary>
		public static int Range(int min, int max) { return max <= min ? min : rng.Next(min, max); }
		/// <summary>Float range: max is inclusive.</summary>
		public static float Range(float min, float max) { return min + (float)rng.NextDouble() * (max - min); }
	}

	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }

	public struct Touch
	{
		public Vector2 position;
		public Vector2 deltaPosition;
		public TouchPhase phase;
	}

	public enum KeyCode { None, Space, Return, Escape, Backspace, LeftArrow, RightArrow, UpArrow, DownArrow }

	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static Vector3 mousePosition;
		internal static bool mouseHeld, mouseDown, mouseUp;
		internal static readonly HashSet<KeyCode> keysDown = new HashSet<KeyCode>();

		public static int touchCount { get { return touches.Length; } }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetKeyDown(KeyCode key) { return keysDown.Contains(key); }

		internal static void Reset()
		{
			touches = new Touch[0];
			mouseDown = mouseUp = false;
			keysDown.Clear();
		}

		/// <summary>One finger (and the mouse, as the engine mirrors the first touch) at a point in this frame.</summary>
		public static void SetTouch(TouchPhase phase, Vector2 position, Vector2 delta)
		{
			touches = new[] { new Touch { position = position, deltaPosition = delta, phase = phase } };
			mousePosition = position;
			mouseDown = phase == TouchPhase.Began;
			mouseUp = phase == TouchPhase.Ended;
			mouseHeld = phase != TouchPhase.Ended && phase != TouchPhase.Canceled;
		}

		public static void PressKey(KeyCode key) { keysDown.Add(key); }
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object[]> registry = new Dictionary<string, Object[]>();
		/// <summary>Host side: what LoadAll finds under a path.</summary>
		public static void Register(string path, Object[] assets) { registry[path] = assets; }
		public static T[] LoadAll<T>(string path) where T : Object
		{
			return registry.TryGetValue(path, out Object[] a) ? a.OfType<T>().ToArray() : new T[0];
		}
	}

	public static class Handheld
	{
		public static void Vibrate() { Engine.Print("[vibrate]"); }
	}

	public static class SystemInfo
	{
		/// <summary>The host stands for a phone, which has a vibration motor.</summary>
		public static bool supportsVibration { get { return true; } }
	}
}
