// Stand-in for the Unity engine (UnityEngine.Screen): screen size in pixels, set by the host.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get; private set; } = 640;
		public static int height { get; private set; } = 1136;

		public static void SetSize(int w, int h) { width = w; height = h; }
	}
}
