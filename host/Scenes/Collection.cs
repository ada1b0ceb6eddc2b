// Collection scene: CollectionScene, the paged 40 pose buttons, the two turning models with their pose clips.
using UnityEngine;

public static class CollectionBuilder
{
	public static void Build()
	{
		Managers.Ensure();
		Transform anchor = Managers.Cameras();
		CollectionScene sc = global::Build.Obj("CollectionScene", anchor).AddComponent<CollectionScene>();
		sc.mStageSelectPanel = global::Build.Obj("CollectionPanel", anchor);
		// While inactive, the panel and every pose button under it are out of Program's Live walk.
		sc.mStageSelectPanel.SetActive(false);
		sc.mScrollManagerStage = global::Build.Obj("Scroll", sc.mStageSelectPanel.transform).AddComponent<ScrollManager>();
		global::Build.Set(sc.mScrollManagerStage, "flick_top", 200f); // the pages sit below the model (HitCheck spans screen y 218-918)
		sc.mRightArrowStage = Managers.Sprite<tk2dSprite>("RightArrow", anchor, new Vector3(280, -300, 0));
		sc.mLeftArrowStage = Managers.Sprite<tk2dSprite>("LeftArrow", anchor, new Vector3(-280, -300, 0));
		// Five dots match the pages: 40 buttons at 8 a page.
		global::Build.Set(sc, "pageDots", StageSelectBuilder.Dots(anchor, 5));
		global::Build.Set(sc, "voiceButton", Managers.Sprite<tk2dButtonController>("VoiceButton", anchor));

		// The models turn in the 3D view in front of the main camera; a drag on hitCheckObj turns them.
		SelectCollectionManager scm = global::Build.Obj("SelectCollectionManager", null, new Vector3(0, 0, 300)).AddComponent<SelectCollectionManager>();
		string[] names = { "saitou", "takashi" };
		GameObject[] models = new GameObject[2];
		SkinnedMeshRenderer[] meshes = new SkinnedMeshRenderer[2];
		for (int m = 0; m < 2; m++)
		{
			// The first model sits at y = -226 and the second at y = 1000.
			models[m] = global::Build.Obj(names[m], scm.transform, new Vector3(0, m == 0 ? -226 : 1000, 0));
			meshes[m] = global::Build.Obj("mesh", models[m].transform).AddComponent<SkinnedMeshRenderer>();
			AnimationClip start = new AnimationClip { name = "start" }, clear = new AnimationClip { name = "clear" }, down = new AnimationClip { name = "down" };
			Animator an = models[m].AddComponent<Animator>();
			// This controller holds only the start, clear and down clips, with start as the
			// current state.
			an.runtimeAnimatorController = new RuntimeAnimatorController(start, clear, down) { name = names[m] + "_collection" };
			an.CurrentState = "start";
			CollectionCharacterAnim ca = models[m].AddComponent<CollectionCharacterAnim>();
			global::Build.Set(ca, "selectCollectionManager", scm);
			global::Build.Set(ca, "animator", an);
			global::Build.Set(ca, "startPoseAnim", start);
			AnimationClip[] poses = new AnimationClip[40];
			// Pose clips are named per model, from saitou_pase_0 to saitou_pase_39 and likewise
			// for takashi.
			for (int i = 0; i < 40; i++) poses[i] = new AnimationClip { name = names[m] + "_pase_" + i };
			global::Build.Set(ca, "array_pose_anim", poses);
			global::Build.Set(ca, "initPoseAnim", new[] { clear, down });
			// Fill comes after the Sets, so only the fields still null get placeholders.
			global::Build.Fill(ca);
		}
		global::Build.Set(scm, "charaModel", models);
		global::Build.Set(scm, "charaModelMesh", meshes);
		GameObject hit = global::Build.Obj("HitCheck", scm.transform);
		// HitCheck's box is 400 by 700 with a depth of 10.
		hit.AddComponent<BoxCollider>().size = new Vector3(400, 700, 10);
		global::Build.Set(scm, "hitCheckObj", hit);
		global::Build.Set(scm, "nomalMaterial", new[] { new Material { name = "saitou" }, new Material { name = "takashi" } });
		GameObject light = global::Build.Obj("Light", scm.transform);
		light.AddComponent<Light>();
		global::Build.Set(scm, "lightObj", light);
		// The manager is filled before the scene receives it, and the scene is filled last so its
		// hand-set fields stay.
		global::Build.Fill(scm);
		global::Build.Set(sc, "selectCollectionManager", scm);
		global::Build.Fill(sc);

		for (int n = 1; n <= 40; n++)
		{
			int i = n - 1;
			// Each page of 8 shifts x by 10; i % 4 gives columns at x = -3, -1, 1, 3, and i % 8 /
			// 4 gives rows at y = 0 and -2. For ButtonStage14, i = 13, giving x = 10 + 2 - 3 = 9
			// and y = -2.
			GameObject go = global::Build.Obj("ButtonStage" + n, sc.mScrollManagerStage.transform, new Vector3(10 * (i / 8) + (i % 4) * 2 - 3, i % 8 / 4 * -2, 0));
			CollectionButton b = go.AddComponent<CollectionButton>();
			b.mScrollManager = sc.mScrollManagerStage;
			b.collectionScene = sc;
			b.charaSprite = go.AddComponent<SpriteRenderer>();
		}
	}
}
