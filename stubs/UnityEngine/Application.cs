// Stand-in for the Unity engine's Application, Time, Screen, SleepTimeout, PlayerPrefs, Debug and
// Resources. Folders come from the environment (UNITY_PERSISTENT_DATA_PATH,
// UNITY_STREAMING_ASSETS_PATH, UNITY_DATA_PATH), read each time, else ./appdata/<folder>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		IPhonePlayer = 8,
		Android = 11,
	}

	public static class Application
	{
		public static string persistentDataPath { get { return Folder("UNITY_PERSISTENT_DATA_PATH", "persistent"); } }

		public static string streamingAssetsPath { get { return Folder("UNITY_STREAMING_ASSETS_PATH", "StreamingAssets"); } }

		public static string dataPath { get { return Folder("UNITY_DATA_PATH", "Data"); } }

		// The build target.
		public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

		/// <summary>
		/// Only records the call in EngineHost.Calls; Unity opens the URL.
		/// </summary>
		public static void OpenURL(string url)
		{
			EngineHost.Calls.Add("Application.OpenURL(" + url + ")");
		}

		static string Folder(string variable, string fallback)
		{
			string path = Environment.GetEnvironmentVariable(variable);
			if (string.IsNullOrEmpty(path))
				path = Path.Combine(Directory.GetCurrentDirectory(), "appdata", fallback);
			Directory.CreateDirectory(path);
			return path;
		}
	}

	public static class Time
	{
		internal static double exactTime;

		public static float time { get { return (float)exactTime; } }

		public static float deltaTime { get; private set; }

		public static int frameCount { get; private set; }

		internal static void Advance(float delta)
		{
			exactTime += delta;
			deltaTime = delta;
			frameCount++;
		}

		internal static void Reset()
		{
			exactTime = 0;
			deltaTime = 0;
			frameCount = 0;
		}
	}

	public static class Screen
	{
		/// <summary>
		/// Unity's Screen.width and height are read-only and report the real screen; here they
		/// start at 1080 by 1920 and can be set.
		/// </summary>
		public static int width { get; set; } = 1080;

		public static int height { get; set; } = 1920;

		public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
	}

	public static class SleepTimeout
	{
		public const int NeverSleep = -1;
		public const int SystemSetting = -2;
	}

	// Kept as a JSON object in playerprefs.json under persistentDataPath, read on each call.
	public static class PlayerPrefs
	{
		public static string GetString(string key, string defaultValue = "")
		{
			return Read().TryGetValue(key, out string value) ? value : defaultValue;
		}

		/// <summary>
		/// Writes the file at once; Unity keeps PlayerPrefs changes in memory until Save or quit.
		/// </summary>
		public static void SetString(string key, string value)
		{
			Dictionary<string, string> prefs = Read();
			prefs[key] = value;
			File.WriteAllText(FilePath(), JsonSerializer.Serialize(prefs));
		}

		static Dictionary<string, string> Read()
		{
			string path = FilePath();
			if (!File.Exists(path)) return new Dictionary<string, string>();
			return JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
		}

		static string FilePath()
		{
			return Path.Combine(Application.persistentDataPath, "playerprefs.json");
		}
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			EngineHost.Log(Text(message));
		}

		public static void LogWarning(object message)
		{
			EngineHost.Log("Warning: " + Text(message));
		}

		public static void LogError(object message)
		{
			EngineHost.Log("Error: " + Text(message));
		}

		static string Text(object message)
		{
			return message == null ? "Null" : message.ToString();
		}
	}

	public static class Resources
	{
		public static Object Load(string path)
		{
			return EngineHost.resources.TryGetValue(path, out Object asset) ? asset : null;
		}

		// Nothing is cached by the stand-in, so there is nothing to unload.
		public static void UnloadUnusedAssets()
		{
		}
	}
}
