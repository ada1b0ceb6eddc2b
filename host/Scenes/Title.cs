// Title scene: SceneTitle with its logo, character, background and sound button, the sliding menu buttons, ring decorations.
using UnityEngine;

public static class TitleBuilder
{
	/// <summary>
	/// Order matters: left[0] becomes the start button, and Right[2] is the SoundButton that
	/// receives the sound icon.
	/// </summary>
	static readonly string[] Left = { "StartButton", "EndlessButton", "CollectionButton" };
	static readonly string[] Right = { "RankingButton", "HelpButton", "SoundButton", "LineButton", "TwitterButton" };

	public static void Build()
	{
		Managers.Ensure();
		Transform anchor = Managers.Cameras();
		SceneTitle st = global::Build.Obj("SceneTitle", anchor).AddComponent<SceneTitle>();
		// The HelpManager is looked up rather than created; Managers.Ensure above has just made
		// sure one exists.
		global::Build.Set(st, "mHelpPage", Object.FindObjectOfType<HelpManager>());
		global::Build.Set(st, "charaSprite", Managers.Sprite<tk2dSpriteController>("Chara", anchor));
		global::Build.Set(st, "logoSprite", Managers.Sprite<tk2dSpriteController>("Logo", anchor, new Vector3(0, 428, 0)));
		global::Build.Set(st, "backGroundSprite", Managers.Sprite<tk2dSprite>("BackGround", anchor));
		// The first collection holds five character sprites and the second holds one.
		global::Build.Set(st, "charaSpriteCollection", new[] {
			Managers.Collection("TitleCharaCollection0", "title_chara_0", "title_chara_1", "title_chara_2", "title_chara_3", "title_chara_4"),
			Managers.Collection("TitleCharaCollection1", "title_chara_5") });

		GameObject menu = global::Build.Obj("Menu", anchor);
		GameObject[] left = new GameObject[Left.Length], right = new GameObject[Right.Length];
		// Left buttons sit at x = -150, 120 apart (y = -100, -220, -340); right buttons sit at x =
		// 150, 80 apart (y = -100 down to -420).
		for (int i = 0; i < Left.Length; i++) left[i] = global::Build.Obj(Left[i], menu.transform, new Vector3(-150, -100 - 120 * i, 0));
		for (int i = 0; i < Right.Length; i++) right[i] = global::Build.Obj(Right[i], menu.transform, new Vector3(150, -100 - 80 * i, 0));
		st.startButton = left[0];
		// Only the start button gets the scaling effect, growing to 1.1.
		global::Build.Set(left[0].AddComponent<ScalingScript>(), "scaleUpValue", 1.1f);
		// The sound icon is a child of right[2], the "SoundButton" object.
		st.mSoundButton = global::Build.Obj("SoundIcon", right[2].transform).AddComponent<tk2dButtonController>();
		st.mSoundButton.gameObject.AddComponent<tk2dSprite>();
		global::Build.Fill(st);

		TitleButton tb = menu.AddComponent<TitleButton>();
		global::Build.Set(tb, "leftButton", left);
		// There is one delay per left button, so this array's length must stay equal to Left's;
		// each delay is 0.1 s later than the one before.
		global::Build.Set(tb, "leftDelayTime", new[] { 0.5f, 0.6f, 0.7f });
		global::Build.Set(tb, "rightButton", right);
		// There is one delay per right button, five in all, matching Right's length.
		global::Build.Set(tb, "rightDelayTime", new[] { 0.5f, 0.6f, 0.7f, 0.8f, 0.9f });

		TitleRingRot rot = global::Build.Obj("RingRot", anchor).AddComponent<TitleRingRot>();
		// The ring is given a rotation speed of 1 about z.
		rot.rotSpeed = new Vector3(0, 0, 1);
		TitleStarRing ring = global::Build.Obj("StarRing", rot.transform).AddComponent<TitleStarRing>();
		// Three particle-system stars are placed under the star ring, which turns with RingRot.
		for (int i = 0; i < 3; i++) global::Build.Obj("star" + i, ring.transform).AddComponent<ParticleSystem>();
		global::Build.Obj("IntensiveLine", anchor).AddComponent<TitleIntensiveLine>();
	}
}
