// Stand-in for Unity's runtime services: Time (a simulated clock), Input (set by the host),
// Screen, Application, PlayerPrefs (kept in a file whose path is a setting) and Debug.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public static class Time
	{
		public static float time { get; private set; }
		public static float deltaTime { get; private set; }
		public static float fixedTime { get; internal set; }
		internal static float levelLoadTime;
		public static float timeSinceLevelLoad => time - levelLoadTime;
		internal static void Advance(float dt) { time += dt; deltaTime = dt; Input.NewFrame(); }
		internal static void Reset() { time = deltaTime = fixedTime = levelLoadTime = 0; }
	}

	public enum KeyCode { None = 0, Backspace = 8, Tab = 9, Return = 13, Escape = 27, Space = 32 }
	public enum TouchPhase { Began, Moved, Stationary, Ended, Canceled }
	public struct Touch
	{
		public int fingerId;
		public Vector2 position;
		public TouchPhase phase;
	}

	/// <summary>Keys, mouse and touches as the host sets them: a change takes effect at the next frame.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> pendingKeys = new HashSet<KeyCode>();
		static HashSet<KeyCode> keys = new HashSet<KeyCode>();
		static bool pendingMouse, mouseHeld, mouseDown, mouseUp;
		public static Vector3 mousePosition { get; set; }
		/// <summary>
		/// No touches are ever reported, unlike Unity on a touch screen.
		/// </summary>
		public static Touch[] touches => new Touch[0];
		public static int touchCount => 0;
		public static bool GetKeyDown(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// True only in the one frame after PressKey, like GetKeyDown; Unity's GetKey stays true
		/// for every frame a key is held.
		/// </summary>
		public static bool GetKey(KeyCode key) { return keys.Contains(key); }
		/// <summary>
		/// Only button 0 is tracked and any other button reads false, unlike Unity.
		/// </summary>
		public static bool GetMouseButtonDown(int button) { return button == 0 && mouseDown; }
		public static bool GetMouseButtonUp(int button) { return button == 0 && mouseUp; }
		public static bool GetMouseButton(int button) { return button == 0 && mouseHeld; }

		/// <summary>Holds the key down for the next frame.</summary>
		public static void PressKey(KeyCode key) { pendingKeys.Add(key); }
		/// <summary>Sets the left button from the next frame on.</summary>
		public static void SetMouseButton(bool pressed) { pendingMouse = pressed; }

		internal static void NewFrame()
		{
			keys = new HashSet<KeyCode>(pendingKeys);
			pendingKeys.Clear();
			mouseDown = pendingMouse && !mouseHeld;
			mouseUp = !pendingMouse && mouseHeld;
			mouseHeld = pendingMouse;
		}
		internal static void Reset() { pendingKeys.Clear(); keys.Clear(); pendingMouse = mouseHeld = mouseDown = mouseUp = false; mousePosition = Vector3.zero; }
	}

	public static class Screen
	{
		/// <summary>
		/// Fixed values, where Unity reports the device's screen.
		/// </summary>
		public static int width = 1920;
		public static int height = 1080;
		public static float dpi = 320f;
		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}
	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static string version = "1.0";
		public static NetworkReachability internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		/// <summary>Set by Quit; the host ends the program after the frame.</summary>
		public static bool quitRequested;
		/// <summary>
		/// Only sets the flag and prints; Unity's Quit closes a built player itself.
		/// </summary>
		public static void Quit() { quitRequested = true; Engine.Output("[quit]"); }
		/// <summary>
		/// Prints the URL instead of opening it as Unity does.
		/// </summary>
		public static void OpenURL(string url) { Engine.Output("[open URL " + url + "]"); }
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Output(message?.ToString() ?? "Null"); }
		public static void LogWarning(object message) { Engine.Output("Warning: " + message); }
		public static void LogError(object message) { Engine.Output("Error: " + message); }
		public static void LogException(Exception e) { Engine.Output("Exception: " + e); }
	}

	/// <summary>Unity's PlayerPrefs, kept in the JSON file at FilePath: read at first use, written by Save and at exit.</summary>
	public static class PlayerPrefs
	{
		static string filePath = "playerprefs.json";
		static Dictionary<string, JsonElement> values;

		public static string FilePath { get => filePath; set { filePath = value; values = null; } }

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (values != null) return values;
				string json = File.Exists(filePath) ? File.ReadAllText(filePath) : "";   // an empty file holds no prefs
				values = json.Trim().Length > 0 ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(json) : new Dictionary<string, JsonElement>();
				AppDomain.CurrentDomain.ProcessExit -= OnExit;
				AppDomain.CurrentDomain.ProcessExit += OnExit;
				return values;
			}
		}
		static void OnExit(object sender, EventArgs e) { Save(); }

		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static int GetInt(string key, int defaultValue = 0) { return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out int i) ? i : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue; }
		public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }
		public static void Save()
		{
			if (values == null) return;
			File.WriteAllText(filePath, JsonSerializer.Serialize(values));
		}
	}
}
