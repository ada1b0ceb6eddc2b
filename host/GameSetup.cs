// The start's setup: a fresh stand-in world with every scene builder and Resources prefab registered, then the title.
using UnityEngine;

public static class GameSetup
{
	public static void Start(string dataDir = null)
	{
		EngineHost.Reset(dataDir);
		EngineHost.RegisterScene("Title", TitleBuilder.Build);
		EngineHost.RegisterScene("StageSelect", StageSelectBuilder.Build);
		EngineHost.RegisterScene("Main", MainSceneBuilder.Build);
		EngineHost.RegisterScene("Collection", CollectionBuilder.Build);
		EngineHost.RegisterScene("Ranking", RankingBuilder.Build);
		EngineHost.RegisterScene("Endless", EndlessBuilder.Build);
		Prefabs.Register();
		EngineHost.LoadScene("Title");
	}
}
