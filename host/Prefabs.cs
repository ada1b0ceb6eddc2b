// The Resources prefabs the game loads by name: placeholders carrying the components, names, tags and colliders the code asks for.
using System;
using System.Linq;
using Gimmick;
using Type = Gimmick.Type;
using UnityEngine;

public static class Prefabs
{
	/// <summary>
	/// Each world gets three scaffold prefabs and one map prefab.
	/// </summary>
	static readonly string[] Worlds = { "town", "jungle", "hall", "canyon", "space", "school" };

	public static void Register()
	{
		// The index picks the width: base_scaffold_town_2 gets a 2.4 by 2 by 2 box centred at y =
		// -1, so its top is at y = 0.
		float[] scaffold_w = { 1.0f, 1.6f, 2.4f };
		foreach (string w in Worlds)
			for (int i = 0; i < 3; i++)
				Gimmick("base_scaffold_" + w + "_" + i, Type.None, new Vector3(0, -1, 0), new Vector3(scaffold_w[i], 2, 2));
		float[] ring_w = { 0.9f, 1.2f, 1.5f };
		foreach (string r in new[] { "star", "rainbow", "heart", "fire", "crystal" })
			for (int i = 0; i < 3; i++)
			{
				// ring_w gives the ring's height by index, so Ring_star_1 gets a box 0.04 thick
				// and 1.2 high.
				GameObject ring = Gimmick("Ring_" + r + "_" + i, Type.Ring, Vector3.zero, new Vector3(0.04f, ring_w[i], 1));   // the plane of the ring
				ring.tag = "Ring";
				// A trigger reports overlaps instead of blocking the jumper.
				ring.GetComponent<BoxCollider>().isTrigger = true;
			}
		// Each box is centred at half its height, so its base rests at y = 0: the needle is 0.5
		// high and centred at 0.25.
		Gimmick("GimmickNeedle", Type.Needle, new Vector3(0, 0.25f, 0), new Vector3(1, 0.5f, 2));
		Gimmick("GimmickObstacle", Type.Obstacle, new Vector3(0, 0.5f, 0), new Vector3(1, 1, 2));
		// The spring root is given a null centre, so it gets no box of its own and the default
		// size is unused; the collider goes on the child Spring.
		Box(Build.Obj("Spring", Gimmick("GimmickSpring", Type.Spring, null, default).transform), new Vector3(0, 0.2f, 0), new Vector3(0.8f, 0.4f, 2));
		// The fan's own box is 0.3 high, and the WindZone trigger, centred at 1.8 with height 3,
		// spans y = 0.3 to 3.3 above it.
		Box(Build.Obj("WindZone", Gimmick("GimmickFan", Type.Fan, new Vector3(0, 0.15f, 0), new Vector3(1, 0.3f, 2)).transform), new Vector3(0, 1.8f, 0), new Vector3(1, 3, 2)).isTrigger = true;
		foreach (string w in Worlds)
			Res(Prefab("map_" + w)).AddComponent<MeshRenderer>().material = new Material();

		Character("saitou", CharacterAnim.Character.Saito);
		Character("takashi", CharacterAnim.Character.Takashi);
		// A pair prefab names the main character first; that character gets the sub as its partner
		// in Pair.
		Pair("saitou_pair", CharacterAnim.Character.Saito, CharacterAnim.Character.Takashi);
		Pair("takashi_pair", CharacterAnim.Character.Takashi, CharacterAnim.Character.Saito);

		Effect("jumpSmokeEffect", null).AddComponent<ParticleSystem>();
		Build.Add<EffectChallengeScore>(Res(Prefab("Effect_ChallengeScore")));
		// The count sets the numbering: textEffect_saitou_001 through textEffect_saitou_024, each
		// showing its own name as text.
		Effects("textEffect_saitou_", 24);
		Effects("textEffect_takashi_", 12);
		Effects("textEffect_pair_", 4);
		Effects("textEffect_saitou_drop_", 6);
		Effects("textEffect_takashi_drop_", 3);
		Effects("imitaticeSound_", 4);
		for (int i = 1; i <= 6; i++)
		{
			// Wigs are numbered 001 to 006 for each character.
			Build.Add<WigObject>(Res(Prefab("wig_saitou_" + i.ToString("000"))));
			Build.Add<WigObject>(Res(Prefab("wig_takashi_" + i.ToString("000"))));
		}
	}

	/// <summary>A prefab outside the scene (not registered).</summary>
	public static GameObject Prefab(string name) { return EngineHost.NewPrefab(name); }

	/// <summary>
	/// The key is the object's name, so the name given to Prefab is the name the game loads it by.
	/// </summary>
	static GameObject Res(GameObject go) { EngineHost.RegisterResource(go.name, go); return go; }

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size)
	{
		BoxCollider bc = go.AddComponent<BoxCollider>();
		bc.center = center;
		bc.size = size;
		return bc;
	}

	/// <summary>
	/// The GimmickObject comes through Build.Add, so its null fields are filled before type is
	/// assigned.
	/// </summary>
	static GameObject Gimmick(string name, Type type, Vector3? center, Vector3 size)
	{
		GameObject go = Res(Prefab(name));
		if (center.HasValue) Box(go, center.Value, size);
		Build.Add<GimmickObject>(go).type = type;
		return go;
	}

	/// <summary>A short-lived effect showing its name as text, gone after 1.5 s.</summary>
	public static GameObject Effect(string name, string text, float wait = 1.5f, bool register = true)
	{
		// With register false the prefab is not loadable by name and is reached only through the
		// field it is assigned to, as the Main scene builder does.
		GameObject go = Prefab(name);
		if (register) Res(go);
		if (text != null) go.AddComponent<TextMesh>().text = text;
		// wait_time is set after Add has filled the component, so the requested wait is what
		// remains.
		Build.Set(Build.Add<SimpleWaitDestroy>(go), "wait_time", wait);
		return go;
	}

	static void Effects(string prefix, int n)
	{
		for (int i = 1; i <= n; i++) Effect(prefix + i.ToString("000"), prefix + i.ToString("000"));
	}

	static AnimationClip Clip(string name) { return new AnimationClip { name = name }; }

	/// <summary>
	/// Names run from prefix0 to prefix(n-1): Clips("start_", 2) gives start_0 and start_1.
	/// </summary>
	static AnimationClip[] Clips(string prefix, int n) { return Enumerable.Range(0, n).Select(i => Clip(prefix + i)).ToArray(); }

	/// <summary>Base controller: pose slots named pase_N (solo) or pairPoseN (pair), and the start/landing/down/clear/cheer states.</summary>
	static RuntimeAnimatorController Controller(bool pair)
	{
		// A pair controller holds 4 + 6 = 10 clips; a solo one holds 7 + 6 = 13.
		var clips = pair ? Clips("pairPose", 4) : Clips("pase_", 7);
		return new RuntimeAnimatorController(clips.Concat(new[] { "start", "landing", "down", "clear", "applause", "rejoice" }.Select(Clip)).ToArray());
	}

	static CharacterAnim Anim(GameObject go, CharacterAnim.Character who, bool pair)
	{
		Box(go, new Vector3(0, 0.6f, 0), new Vector3(0.34f, 1.2f, 0.4f));   // the body: the jump casts start inside it
		go.AddComponent<SimpleCollisionPropagation>();
		Animator animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = Controller(pair);
		CharacterAnim ca = go.AddComponent<CharacterAnim>();
		bool saito = who == CharacterAnim.Character.Saito;
		Build.Set(ca, "animator", animator);
		Build.Set(ca, "current_char", who);
		Build.Set(ca, "array_pose_anim", Clips((saito ? "saitou" : "takashi") + "_pose_", saito ? Define.POSE_SAITOU_NUM : Define.POSE_TAKASHI_NUM));
		Build.Set(ca, "array_pose_anim_pair", Clips("pair_pose_", Define.POSE_PAIR_NUM));
		Build.Set(ca, "array_start_anim", Clips("start_", 2));
		Build.Set(ca, "array_down_anim", Clips("down_", 2));
		Build.Set(ca, "array_landing_anim", Clips("landing_", 2));
		Build.Set(ca, "array_clear_anim", Clips("clear_", 2));
		Build.Set(ca, "array_cheer_anim", Clips("cheer_", 2));
		ca.array_param_key = Enum.GetNames(typeof(CharacterAnim.Param));
		ca.array_change_tex = new[] { new Texture2D { name = "costume_0" }, new Texture2D { name = "costume_1" } };
		Build.Set(ca, "sub_char_anim", ca);   // keeps Fill from giving it a placeholder partner
		// Fill skips non-null fields, so sub_char_anim is not replaced while everything else still
		// null gets a placeholder.
		Build.Fill(ca);
		// Cleared again, so a solo character has no partner; Pair sets it afterwards on the main
		// character only.
		Build.Set(ca, "sub_char_anim", null);
		return ca;
	}

	static void Character(string name, CharacterAnim.Character who)
	{
		Anim(Res(Prefab(name)), who, false);
	}

	static void Pair(string name, CharacterAnim.Character main, CharacterAnim.Character sub)
	{
		GameObject root = Res(Prefab(name));
		CharacterAnim a = Anim(Build.Obj(main.ToString(), root.transform), main, true);
		// The sub character sits 0.4 to the right, and its body collider is disabled below, so
		// only the main body collides.
		CharacterAnim b = Anim(Build.Obj(sub.ToString(), root.transform, new Vector3(0.4f, 0, 0)), sub, true);
		b.GetComponent<BoxCollider>().enabled = false;
		Build.Set(a, "sub_char_anim", b);
	}
}
