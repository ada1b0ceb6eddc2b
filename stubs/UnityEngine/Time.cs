// Stand-in for the Unity engine (UnityEngine.Time): simulated clock, 1/60 s per frame, scaled by timeScale.
namespace UnityEngine
{
	/// <summary>
	/// Advances by one fixed host step per frame, so realtimeSinceStartup counts simulated time,
	/// not Unity's wall clock.
	/// </summary>
	public static class Time
	{
		internal static double s_time, s_real;
		static float scale = 1f, delta;

		public static float time { get { return (float)s_time; } }
		public static float deltaTime { get { return delta; } }
		public static float unscaledDeltaTime { get { return frameCount > 0 ? EngineHost.FrameTime : 0f; } }
		public static float realtimeSinceStartup { get { return (float)s_real; } }
		public static int frameCount { get; private set; }
		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}

		internal static void Reset() { s_time = s_real = 0; scale = 1f; delta = 0f; frameCount = 0; }

		internal static void Advance()
		{
			frameCount++;
			delta = EngineHost.FrameTime * scale;
			s_time += delta;
			s_real += EngineHost.FrameTime;
		}
	}
}
