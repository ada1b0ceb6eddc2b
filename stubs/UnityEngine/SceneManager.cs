// Stand-in for the Unity engine (UnityEngine.SceneManagement): scene loads run the builder the host registered.
namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
	}

	public static class SceneManager
	{
		public static void LoadScene(string sceneName) { EngineHost.RequestScene(sceneName); }
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.SceneName }; }
	}
}
