// Endless scene (the earlier table-cloth controllers): EndlessScene with its 15 random stage prefabs, countdown, pause and GameOverEndless.
using UnityEngine;

public static class EndlessBuilder
{
	public static void Build()
	{
		Managers.Ensure();
		Transform anchor = Managers.Cameras();
		EndlessScene sc = global::Build.Obj("EndlessScene").AddComponent<EndlessScene>();
		// The UI camera is read from the anchor's parent, which must carry a Camera.
		sc.mTk2dCamera = anchor.parent.GetComponent<Camera>();
		sc.mStartDirectionNo = Managers.Sprite<tk2dSprite>("StartDirection", anchor);
		// Sprites are set before deactivation, so each panel already shows its art when activated.
		sc.mStartDirectionNo.SetSprite("Count3");
		sc.mStartDirectionNo.gameObject.SetActive(false);
		sc.mCameraFlashImage = Managers.Sprite<tk2dSprite>("CameraFlash", anchor);
		sc.mCameraFlashImage.SetSprite("flash");
		sc.mCameraFlashImage.gameObject.SetActive(false);
		sc.gamePausePanel = Managers.Sprite<tk2dSprite>("PausePanel", anchor).gameObject;
		sc.gamePausePanel.GetComponent<tk2dSprite>().SetSprite("pause");
		sc.gamePausePanel.SetActive(false);
		sc.gameoverPanel = global::Build.Obj("GameOverPanel", anchor);
		sc.gameoverPanel.SetActive(false);
		sc.mFirstSprite = Managers.Sprite<tk2dSprite>("FirstHelp", anchor).gameObject;
		sc.mFirstSprite.GetComponent<tk2dSprite>().SetSprite("first_help");
		sc.mFirstSprite.SetActive(false);
		sc.mFloorMat = new[] { new Material { name = "Wood" }, new Material { name = "Stripe" }, new Material { name = "Marble" } };
		sc.mFloorObj = global::Build.Obj("Floor");
		sc.mFloorMesh = sc.mFloorObj.AddComponent<MeshRenderer>();

		GameOverEndless go = global::Build.Obj("GameOver", sc.gameoverPanel.transform).AddComponent<GameOverEndless>();
		go.mResultPanel = global::Build.Obj("ResultPanel", go.transform);
		go.mResultPanel.SetActive(false);
		go.backSprite = global::Build.Obj("BackSprite", go.transform);
		go.backSprite.SetActive(false);
		// Fill comes after mResultPanel and backSprite are set, so those two stay as built.
		global::Build.Fill(go);
		sc.mGameOver = go;

		// The stage prefabs: floor type and colour vary, every fifth has no BGM.
		sc.stagePrf = new GameObject[15];
		// i % 3 picks the floor type and i % 6 the colour; BGM is off when i % 5 == 4, which is
		// stages 4, 9 and 14. Stage7 gets floor 1, colour 1 and BGM on.
		for (int i = 0; i < 15; i++)
		{
			// These prefabs are not registered as resources, so they are reached only through
			// stagePrf.
			GameObject p = EngineHost.NewPrefab("Stage" + i);
			StageData d = p.AddComponent<StageData>();
			d.floorType = (StageData.FloorType)(i % 3);
			d.mFloorColor = (StageData.FloorColorType)(i % 6);
			d.isBGM = i % 5 != 4;
			sc.stagePrf[i] = p;
		}
		// The scene is filled last, after every field set above.
		global::Build.Fill(sc);
	}
}
