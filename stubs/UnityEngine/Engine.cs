// Stand-in for UnityEngine's static services: Time, Debug, Application, Screen, SystemInfo, PlayerPrefs, QualitySettings, Resources, and coroutine yields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		// The host sets deltaTime before advancing a frame.
		public static float deltaTime = 1f / 60f;
		public static float time { get; internal set; }
		public static int frameCount { get; internal set; }
		public static float fixedDeltaTime = 0.02f;
	}

	public enum LogType { Error, Warning, Log }

	public static class Debug
	{
		public static void Log(object message) { Write(message, LogType.Log); }
		public static void LogWarning(object message) { Write(message, LogType.Warning); }
		public static void LogError(object message) { Write(message, LogType.Error); }

		static void Write(object message, LogType type)
		{
			string text = message == null ? "Null" : message.ToString();
			Console.WriteLine(text);
			if (Application.logMessageReceived != null) Application.logMessageReceived(text, "", type);
		}
	}

	public static class Application
	{
		public delegate void LogCallback(string condition, string stackTrace, LogType type);
		public static LogCallback logMessageReceived;

		static string dataPath;
		// The host may point this at a folder of its own; by default it is one under the system's temp folder.
		public static string persistentDataPath
		{
			get { if (dataPath == null) dataPath = Path.Combine(Path.GetTempPath(), "game-data"); Directory.CreateDirectory(dataPath); return dataPath; }
			set { dataPath = value; }
		}

		public static int targetFrameRate = -1;
		// What OpenURL was asked to open, in order: the stand-in opens no browser.
		public static readonly List<string> openedURLs = new List<string>();

		public static void OpenURL(string url) { openedURLs.Add(url); }

		// The stand-in's screen is blank, so the capture is an empty file.
		public static void CaptureScreenshot(string filename)
		{
			File.WriteAllBytes(Path.IsPathRooted(filename) ? filename : Path.Combine(persistentDataPath, filename), new byte[0]);
		}

		public static AsyncOperation LoadLevelAsync(string name) { return new AsyncOperation(); }
		public static AsyncOperation LoadLevelAdditiveAsync(int index) { return new AsyncOperation(); }
	}

	public class YieldInstruction { }

	// A level load: the stand-in has no levels to read, so it completes at the end of the next frame.
	public class AsyncOperation : YieldInstruction
	{
		public float progress { get; internal set; }
		public bool isDone { get { return progress >= 1f; } }
		internal AsyncOperation() { Host.loads.Add(this); }
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public sealed class Coroutine : YieldInstruction
	{
		readonly IEnumerator routine;
		float waitUntil;
		internal bool done;
		internal Coroutine(IEnumerator routine) { this.routine = routine; }

		// Runs to the next yield; false once the routine has ended.
		internal bool Step()
		{
			object current = routine.Current;
			if (current is WaitForSeconds && Time.time < waitUntil) return true;
			if (current is AsyncOperation op && !op.isDone) return true;
			if (current is Coroutine inner && !inner.done) return true;
			if (!routine.MoveNext()) { done = true; return false; }
			if (routine.Current is WaitForSeconds w) waitUntil = Time.time + w.seconds;
			return true;
		}
	}

	public static class Screen
	{
		public static int width = 1920, height = 1080;
	}

	public static class SystemInfo
	{
		public static string deviceModel = Environment.MachineName;
		public static string operatingSystem = Environment.OSVersion.ToString();
	}

	public static class PlayerPrefs
	{
		internal static readonly Dictionary<string, object> prefs = new Dictionary<string, object>();
		public static bool HasKey(string key) { return prefs.ContainsKey(key); }
		public static void SetFloat(string key, float value) { prefs[key] = value; }
		public static float GetFloat(string key) { object v; return prefs.TryGetValue(key, out v) && v is float f ? f : 0f; }
	}

	public static class QualitySettings
	{
		static int level = 0;
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { level = index; }
		public static int GetQualityLevel() { return level; }
	}

	public static class Resources
	{
		// Loads from a Resources folder beside the program: a PNG as a Texture2D of its size.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".png");
			if (!File.Exists(file)) return null;
			Texture2D texture = Texture2D.OfPng(File.ReadAllBytes(file));
			texture.name = Path.GetFileName(path);
			return texture;
		}
	}

	[AttributeUsage(AttributeTargets.Field)]
	public sealed class HideInInspector : Attribute { }

	public class UnityException : Exception
	{
		public UnityException(string message) : base(message) { }
	}
}

// Namespaces that src imports without using a member of them.
namespace UnityEngine.UI { public class Text : MonoBehaviour { } }
namespace UnityEngine.EventSystems { public class EventSystem : MonoBehaviour { } }
