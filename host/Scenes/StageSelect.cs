// StageSelect scene: StageSelectScene, the paged ScrollManager with the 60 stage buttons, arrows and page dots.
using UnityEngine;

public static class StageSelectBuilder
{
	public static void Build()
	{
		Managers.Ensure();
		Transform anchor = Managers.Cameras();
		StageSelectScene sc = global::Build.Obj("StageSelectScene", anchor).AddComponent<StageSelectScene>();
		// The panel is set inactive at once, so the ScrollManager and all 60 buttons created under
		// it start hidden.
		sc.mStageSelectPanel = global::Build.Obj("StageSelectPanel", anchor);
		sc.mStageSelectPanel.SetActive(false);
		sc.mScrollManagerStage = global::Build.Obj("Scroll", sc.mStageSelectPanel.transform).AddComponent<ScrollManager>();
		// The arrows and page dots hang from the anchor, not from the panel, so hiding the panel
		// leaves them visible.
		sc.mRightArrowStage = Managers.Sprite<tk2dSprite>("RightArrow", anchor, new Vector3(280, 0, 0));
		sc.mLeftArrowStage = Managers.Sprite<tk2dSprite>("LeftArrow", anchor, new Vector3(-280, 0, 0));
		// Five dots match the five pages of 12 buttons and the ScrollManager's default page count
		// of 5.
		global::Build.Set(sc, "pageDots", Dots(anchor, 5));
		for (int n = 1; n <= 60; n++)
		{
			int i = n - 1;
			// Page i/12 shifts x by 10, which matches ScrollManager's default page_width; column
			// i%3 adds -2, 0 or 2; row i%12/3 gives y 3, 1, -1 or -3. For n = 14 (i = 13) that is
			// x = 10, y = 3; for n = 60 (i = 59) it is x = 42, y = -3.
			GameObject go = global::Build.Obj("ButtonStage" + n, sc.mScrollManagerStage.transform, new Vector3(10 * (i / 12) + (i % 3 - 1) * 2, 3 - i % 12 / 3 * 2, 0));
			StageSelectButton b = go.AddComponent<StageSelectButton>();
			b.mScrollManager = sc.mScrollManagerStage;
			b.mStageSelectScene = sc;
			global::Build.Set(b, "buttonSprite", go.AddComponent<tk2dSprite>());
			tk2dSpriteController[] stars = new tk2dSpriteController[3];
			// Each button gets three star sprites, all using the "star" texture.
			for (int s = 0; s < 3; s++) (stars[s] = Managers.Sprite<tk2dSpriteController>("Star" + s, go.transform)).TextureName = "star";
			global::Build.Set(b, "starSprite", stars);
			tk2dSpriteController lk = Managers.Sprite<tk2dSpriteController>("Lock", go.transform);
			lk.TextureName = "lock";
			// The lock sprite starts inactive.
			lk.gameObject.SetActive(false);
			global::Build.Set(b, "lockSprite", lk);
			global::Build.Fill(b);
		}
		global::Build.Fill(sc);
	}

	public static tk2dSpriteController[] Dots(Transform parent, int n)
	{
		tk2dSpriteController[] dots = new tk2dSpriteController[n];
		// x = 40*(i-2) centres the dots only when n is 5: -80, -40, 0, 40, 80, all at y = -400.
		for (int i = 0; i < n; i++) dots[i] = Managers.Sprite<tk2dSpriteController>("PageDot" + i, parent, new Vector3(40 * (i - 2), -400, 0));
		return dots;
	}
}
