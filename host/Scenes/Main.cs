// Scene "Main": the play scene (SceneMain, CharacterManager, gimmicks, HUD, pause, name dialog and the result screens).
using System.Linq;
using UnityEngine;

public static class MainSceneBuilder
{
	const int DOTS = 30;   // parabola dots: the most parabola_quad_num asks for

	public static void Build()
	{
		Managers.Ensure();
		// cameras: 3D main and back cameras at the world; the tk2d UI camera far away, so its rays hit no world collider
		Camera cam3d = Cam("Camera3D", new Vector3(0, 3.5f, -8.98f));
		// The MainCamera tag is what Camera.main looks up.
		cam3d.gameObject.tag = "MainCamera";
		Camera camBack = Cam("CameraBack", new Vector3(0, 2, -35.1f));
		Camera camUi = Cam("tk2dCamera", new Vector3(10000, 10000, 0));
		tk2dCamera tk2dUi = camUi.gameObject.AddComponent<tk2dCamera>();
		// The back 2D camera is also placed far from the world, at the opposite x.
		GameObject back2d = Cam("tk2dBackCamera", new Vector3(-10000, 10000, 0)).gameObject;
		back2d.AddComponent<tk2dCamera>();
		back2d.AddComponent<BackCameraManager>();
		// Every HUD, pause, dialog and result object below hangs from this anchor under the UI
		// camera.
		Transform ui = global::Build.Obj("MainAnchor", camUi.transform).transform;
		// A HelpManager must already exist when this builder runs.
		Object.FindObjectOfType<HelpManager>().transform.SetParent(ui, false);   // the help page and its touch-blocking collider face the UI camera

		// Build.Add fills the manager's null serialized fields.
		global::Build.Add<GimmickManager>(global::Build.Obj("GimmickManager"));

		GameObject root = global::Build.Obj("SceneMain");
		GameObject cmObj = global::Build.Obj("CharacterManager");
		CharacterManager cm = cmObj.AddComponent<CharacterManager>();
		SceneMain sm = root.AddComponent<SceneMain>();

		// parabola dots live in the same space as root_create_3d (both at the origin), outside it (CreateStage clears it)
		GameObject parabola = global::Build.Obj("Parabola");
		cm.obj_root_parabola = parabola;
		// There are DOTS dots, named dot0 to dot29, each with its own MeshRenderer and material.
		cm.array_mesh_move = Enumerable.Range(0, DOTS).Select(i => Mesh(global::Build.Obj("dot" + i, parabola.transform))).ToArray();
		// These effect prefabs are not registered, so the game reaches them only through these
		// fields.
		cm.prefab_ef_good = Prefabs.Effect("ef_good", "GOOD", 1.5f, false);
		cm.prefab_ef_great = Prefabs.Effect("ef_great", "GREAT", 1.5f, false);
		cm.prefab_ef_excellent = Prefabs.Effect("ef_excellent", "EXCELLENT", 1.5f, false);
		cm.prefab_ef_pose_back_blue = Prefabs.Effect("ef_pose_back_blue", null, 1.5f, false);
		cm.prefab_ef_pose_back_green = Prefabs.Effect("ef_pose_back_green", null, 1.5f, false);
		cm.prefab_ef_pose_back_orange = Prefabs.Effect("ef_pose_back_orange", null, 1.5f, false);
		cm.prefab_ef_thorn = Prefabs.Effect("ef_thorn", null, 1.5f, false);
		cm.camera_main = cam3d;
		cm.camera_back = camBack;
		cm.scene_main = sm;
		cm.camera_tk2d = camUi;
		cm.camera_root_tk2d = tk2dUi;
		cm.root_ui_anchor = ui.gameObject;

		sm.camera_3d = cam3d;
		sm.camera_3d_back = camBack;
		// The objects CreateStage clears are kept separate from the parabola object.
		sm.root_create_3d = global::Build.Obj("root_create_3d");
		sm.root_create_3d_back = global::Build.Obj("root_create_3d_back");
		sm.char_manager = cm;
		sm.obj_char_cheer = cmObj;   // SimpleCollisionPropagation on the jumper sends its triggers here
		sm.obj_sky_quad = global::Build.Obj("SkyQuad", null, new Vector3(0, 28, 921));
		sm.mesh_sky = Mesh(sm.obj_sky_quad);

		// HUD
		sm.layout_score = global::Build.Obj("layout_score", ui);
		sm.text_score = Text("text_score", sm.layout_score.transform);
		sm.text_stage_info = Text("text_stage_info", ui);
		sm.obj_pause_button = global::Build.Obj("btn_pause", ui);
		sm.obj_help_button = global::Build.Obj("btn_help", ui);
		// Off returns the object it deactivates, so the wind caption and both direction roots
		// start hidden.
		sm.obj_wind_caption = Off(global::Build.Obj("wind_caption", ui));
		sm.obj_root_wind_horizontal = Off(global::Build.Obj("wind_horizontal", sm.obj_wind_caption.transform));
		sm.obj_root_wind_vertical = Off(global::Build.Obj("wind_vertical", sm.obj_wind_caption.transform));
		sm.obj_wind_arrow_horizontal = Sprite("arrow", sm.obj_root_wind_horizontal.transform, "wind_arrow").gameObject;
		sm.obj_wind_arrow_vertical = Sprite("arrow", sm.obj_root_wind_vertical.transform, "wind_arrow").gameObject;
		// Two digit sprites per direction, each starting on sprite "0".
		sm.array_sp_wind_num_horizontal = Digits(sm.obj_root_wind_horizontal.transform, 2);
		sm.array_sp_wind_num_vertical = Digits(sm.obj_root_wind_vertical.transform, 2);
		// The wind effects are parented to the 3D camera, so they move with it.
		sm.obj_wind_effect = Off(global::Build.Obj("wind_effect", cam3d.transform));
		sm.ps_wind_leaf = Particles("ps_wind_leaf", sm.obj_wind_effect.transform);
		sm.ps_wind_grandcanyon_leaf = Particles("ps_wind_grandcanyon_leaf", sm.obj_wind_effect.transform);
		sm.ps_wind_engei_paper = Particles("ps_wind_engei_paper", sm.obj_wind_effect.transform);
		sm.ps_wind_space_star = Particles("ps_wind_space_star", sm.obj_wind_effect.transform);
		sm.obj_ef_start = Off(global::Build.Obj("ef_start", ui));

		// tutorial hand (stage 1 only)
		sm.obj_root_tutorial = Off(global::Build.Obj("Tutorial", ui));
		sm.obj_tutorial_arrow = global::Build.Obj("arrow", sm.obj_root_tutorial.transform);
		// Build.Set reaches sp_hand even when it is not public.
		global::Build.Set(sm.obj_root_tutorial.AddComponent<TutorialHand>(), "sp_hand", Sprite("hand", sm.obj_root_tutorial.transform, "tutorial_hand"));

		// pause, name dialog, results (closed until the game opens them)
		GameObject pause = Off(global::Build.Obj("LayoutPause", ui));
		BoxCollider pauseCover = pause.AddComponent<BoxCollider>();   // the pause menu covers the screen: a touch on it is a UI press
		// The cover sits at z = 1 and spans the full Screen width and height.
		pauseCover.center = new Vector3(0, 0, 1);
		pauseCover.size = new Vector3(Screen.width, Screen.height, 1);
		sm.layout_pause = global::Build.Add<LayoutPause>(pause);
		sm.dialog_name = global::Build.Add<NameInputDialog>(Off(global::Build.Obj("NameInputDialog", ui)));
		// One ResultCharaData is shared by all three result screens.
		ResultCharaData chara = CharaData(global::Build.Obj("ResultCharaData", ui));

		// Each button is a sprite both named and showing its listed name, with a tk2dButton, kept
		// in the order given.
		ResultGameOver rg = Result<ResultGameOver>(ui, cm, chara, "btn_stageselect", "btn_retry", "btn_twitter", "btn_line", "btn_title");
		// Fill comes after Result's Sets, so only the remaining nulls get placeholders.
		global::Build.Fill(rg);
		sm.obj_result_gameover = rg.gameObject;

		ResultClear rc = Result<ResultClear>(ui, cm, chara, "btn_stageselect", "btn_next", "btn_twitter", "btn_line", "btn_retry");
		GameObject clear = rc.gameObject;
		// Star effects 1 to 3 show that many ★ and last 3 s: ef_star_3 shows ★★★.
		global::Build.Set(rc, "prefab_ef_star", Enumerable.Range(1, 3).Select(i => Prefabs.Effect("ef_star_" + i, new string('★', i), 3f, false)).ToArray());
		// Each particle array holds three inactive systems under the clear screen.
		global::Build.Set(rc, "ef_star", Enumerable.Range(0, 3).Select(i => Particles("ef_star" + i, clear.transform)).ToArray());
		global::Build.Set(rc, "ef_star_light", Enumerable.Range(0, 3).Select(i => Particles("ef_star_light" + i, clear.transform)).ToArray());
		global::Build.Set(rc, "ef_star_score", Enumerable.Range(0, 3).Select(i => Particles("ef_star_score" + i, clear.transform)).ToArray());
		global::Build.Set(rc, "sp_star", Enumerable.Range(0, 3).Select(i => global::Build.Obj("sp_star" + i, clear.transform)).ToArray());
		global::Build.Fill(rc);
		// The ClearDirection child is filled on its own and is not assigned to any field.
		global::Build.Fill(global::Build.Obj("ClearDirection", clear.transform).AddComponent<ClearDirection>());
		sm.result_clear = rc;

		ResultChallenge rch = Result<ResultChallenge>(ui, cm, chara, "btn_title", "btn_retry", "btn_twitter", "btn_line", "btn_ranking");
		GameObject challenge = rch.gameObject;
		global::Build.Set(rch, "prefab_ef_score_normal", Prefabs.Effect("ef_score_normal", null, 3f, false));
		global::Build.Set(rch, "prefab_ef_score_highscore", Prefabs.Effect("ef_score_highscore", "HIGH SCORE", 3f, false));
		global::Build.Set(rch, "prefab_ef_score_newrecord", Prefabs.Effect("ef_score_newrecord", "NEW RECORD", 3f, false));
		GameObject scoreRoot = global::Build.Obj("score_root", challenge.transform);
		rch.obj_score_root = scoreRoot;
		// Six digit sprites under score_root, each starting on "0".
		global::Build.Set(rch, "array_sp_num", Digits(scoreRoot.transform, 6));
		global::Build.Set(rch, "text_highscore", Text("text_highscore", challenge.transform));
		global::Build.Fill(rch);
		sm.result_challenge = rch;

		// SceneMain is filled last, after all its fields have been set by hand.
		global::Build.Fill(sm);
	}

	// A result screen (closed until the game opens it): the parts the three result classes share.
	static T Result<T>(Transform ui, CharacterManager cm, ResultCharaData chara, params string[] buttons) where T : Component
	{
		// The object is named after the result type, such as ResultClear, and stays inactive until
		// the game opens it.
		GameObject go = Off(global::Build.Obj(typeof(T).Name, ui));
		T result = go.AddComponent<T>();
		global::Build.Set(result, "character_manager", cm);
		global::Build.Set(result, "result_chara_data", chara);
		// sp_char gets a tk2dSprite with an empty sprite name and a tk2dSpriteController on the
		// same object.
		global::Build.Set(result, "sp_char", CharSprite(go.transform));
		global::Build.Set(result, "buttonList", Buttons(go.transform, buttons));
		return result;
	}

	static Camera Cam(string name, Vector3 pos) { return global::Build.Obj(name, null, pos).AddComponent<Camera>(); }

	static GameObject Off(GameObject go) { go.SetActive(false); return go; }

	static MeshRenderer Mesh(GameObject go)
	{
		MeshRenderer mr = go.AddComponent<MeshRenderer>();
		mr.material = new Material();
		return mr;
	}

	static TextMesh Text(string name, Transform parent) { return global::Build.Obj(name, parent).AddComponent<TextMesh>(); }

	/// <summary>
	/// Particle objects start inactive.
	/// </summary>
	static ParticleSystem Particles(string name, Transform parent) { return Off(global::Build.Obj(name, parent)).AddComponent<ParticleSystem>(); }

	static tk2dSprite Sprite(string name, Transform parent, string sprite)
	{
		tk2dSprite sp = global::Build.Obj(name, parent).AddComponent<tk2dSprite>();
		sp.SetSprite(sprite);
		return sp;
	}

	static tk2dSprite[] Digits(Transform parent, int n)
	{
		// Digit sprites are named num0 to num(n-1) and all start on sprite "0".
		return Enumerable.Range(0, n).Select(i => Sprite("num" + i, parent, "0")).ToArray();
	}

	static GameObject[] Buttons(Transform parent, params string[] names)
	{
		return names.Select(n =>
		{
			GameObject b = Sprite(n, parent, n).gameObject;
			b.AddComponent<tk2dButton>();
			return b;
		}).ToArray();
	}

	static tk2dSpriteController CharSprite(Transform parent)
	{
		GameObject go = Sprite("sp_char", parent, "").gameObject;
		return go.AddComponent<tk2dSpriteController>();
	}

	/// <summary>Result art: one sprite collection per kind, named base+index for every index the game draws.</summary>
	static ResultCharaData CharaData(GameObject go)
	{
		ResultCharaData d = go.AddComponent<ResultCharaData>();
		Collection(d, go, "clear_char_scd_s_s", "result_clear_saitou_", Define.CHAR_NUM_CLEAR_S_S);
		Collection(d, go, "clear_char_scd_s_t", "result_clear_takashi_", Define.CHAR_NUM_CLEAR_S_T);
		Collection(d, go, "clear_char_scd_m", "result_clear_pair_", Define.CHAR_NUM_CLEAR_M);
		Collection(d, go, "gameover_char_scd_s_s", "result_gameover_saitou_", Define.CHAR_NUM_GAMEOVER_S_S);
		Collection(d, go, "gameover_char_scd_s_t", "result_gameover_takashi_", Define.CHAR_NUM_GAMEOVER_S_T);
		Collection(d, go, "gameover_char_scd_m", "result_gameover_pair_", Define.CHAR_NUM_GAMEOVER_M);
		return d;
	}

	static void Collection(ResultCharaData d, GameObject parent, string field, string baseName, int n)
	{
		tk2dSpriteCollectionData c = global::Build.Obj(field, parent.transform).AddComponent<tk2dSpriteCollectionData>();
		// Definitions are named baseName plus index, from 0 to n-1: with n = 3,
		// result_clear_saitou_0, _1 and _2.
		c.spriteDefinitions = Enumerable.Range(0, n).Select(i => new tk2dSpriteDefinition { name = baseName + i }).ToArray();
		// Each field gets a one-element array holding this collection.
		global::Build.Set(d, field, new[] { c });
	}
}
