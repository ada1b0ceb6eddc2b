// Stand-in for the Unity engine (UnityEngine.Application, Debug, QualitySettings, RenderSettings): plain settings and records.
using System;

namespace UnityEngine
{
	public enum NetworkReachability { NotReachable, ReachableViaCarrierDataNetwork, ReachableViaLocalAreaNetwork }

	public static class Application
	{
		public static int targetFrameRate { get; set; } = -1;
		/// <summary>
		/// Fixed here; Unity reports the device's actual network state.
		/// </summary>
		public static NetworkReachability internetReachability { get { return NetworkReachability.ReachableViaLocalAreaNetwork; } }
		public static void OpenURL(string url) { EngineHost.Record("URL: " + url); }
		public static void Quit() { EngineHost.Record("Quit"); }
	}

	public interface ILogger
	{
		bool logEnabled { get; set; }
	}

	public static class Debug
	{
		class Logger : ILogger { public bool logEnabled { get; set; } = true; }

		public static ILogger logger { get; } = new Logger();

		static void Write(string kind, object message)
		{
			// Prints only when GAME_DEBUG_LOG is 1, whereas Unity logs every enabled message.
			if (logger.logEnabled && Environment.GetEnvironmentVariable("GAME_DEBUG_LOG") == "1")
				Console.Error.WriteLine(kind + message);
		}

		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
	}

	public static class QualitySettings
	{
		public static int vSyncCount { get; set; } = 1;
	}

	public static class RenderSettings
	{
		public static bool fog { get; set; }
		public static Color fogColor { get; set; } = Color.gray;
		public static float fogDensity { get; set; } = 0.01f;
	}
}
