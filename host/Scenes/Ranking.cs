// Ranking scene: RankingScene, Ranking_ItemManager on the InfiniteScroll list with its row, and the player's own row.
using UnityEngine;
using UnityEngine.UI;

public static class RankingBuilder
{
	public static void Build()
	{
		// The managers are ensured before anything else so the scene objects built below can find
		// them, and Cameras returns the UI anchor that the scene object and logo hang from.
		Managers.Ensure();
		Transform anchor = Managers.Cameras();
		RankingScene sc = global::Build.Obj("RankingScene", anchor).AddComponent<RankingScene>();
		global::Build.Set(sc, "logoSprite", Managers.Sprite<tk2dSpriteController>("Logo", anchor, new Vector3(0, 450, 0)));

		GameObject list = global::Build.Obj("RankingList");
		RectTransform content = list.AddComponent<RectTransform>();
		InfiniteScroll scroll = list.AddComponent<InfiniteScroll>();
		// The InfiniteScroll starts disabled; its row template and row count are only assigned at
		// the end of this method.
		scroll.enabled = false;
		Ranking_ItemManager rm = list.AddComponent<Ranking_ItemManager>();
		global::Build.Set(rm, "mInfiniteScroll", scroll);
		global::Build.Set(rm, "mMyRankBandTex", new[] { new Sprite { name = "my_rank_band" } });
		// The player's own row gets a null parent, so it sits at the scene root outside the
		// scrolling list, and its rank text is named "MyRank" rather than "Rank".
		global::Build.Set(rm, "mMyRank", Row("MyRankRow", null, "MyRank"));
		global::Build.Fill(rm);
		// The template row is a child of the list object itself, and its rank text is named
		// "Rank".
		global::Build.Set(scroll, "rowTemplate", Row("Item", list.transform, "Rank").GetComponent<RectTransform>());
		global::Build.Set(scroll, "rowCount", 10);
		global::Build.Set(sc, "rankingItemManager", rm);
	}

	// A row: rank, name and score texts, the own-rank band and the underline.
	static Ranking_Item Row(string name, Transform parent, string rankName)
	{
		GameObject go = global::Build.Obj(name, parent);
		// Each row is 600 by 100 units.
		go.AddComponent<RectTransform>().sizeDelta = new Vector2(600, 100);
		Ranking_Item it = go.AddComponent<Ranking_Item>();
		global::Build.Set(it, "mRank", global::Build.Obj(rankName, go.transform).AddComponent<Text>());
		global::Build.Fill(it);
		return it;
	}
}
