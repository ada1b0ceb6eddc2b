// Shared scene parts: the game's managers (persistent ones once per run), the cameras, sprite collections.
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Managers
{
	// The managers the code reaches: persistent ones keep themselves (DontDestroyOnLoad in their Awake), the rest are per scene.
	public static void Ensure()
	{
		if (Object.FindObjectOfType<GameManager>() == null) Build.Add<GameManager>(Build.Obj("GameManager"));
		if (Object.FindObjectOfType<AudioManager>() == null)
		{
			AudioManager am = Build.Obj("AudioManager").AddComponent<AudioManager>();
			am.bgm_list = Clips("BGM_");
			am.se_list = Clips("SE_");
		}
		if (Object.FindObjectOfType<TransitionManager>() == null)
		{
			TransitionManager tm = Build.Obj("TransitionManager").AddComponent<TransitionManager>();
			tm.fade_sprite = Build.Obj("Fade", tm.transform).AddComponent<tk2dSprite>();
		}
		if (Object.FindObjectOfType<AdManager>() == null) Build.Add<AdManager>(Build.Obj("AdManager"));
		if (Object.FindObjectOfType<NiftyNetwork>() == null)
		{
			NiftyNetwork nn = Build.Obj("NiftyNetwork").AddComponent<NiftyNetwork>();
			AccessDialog ad = Build.Add<AccessDialog>(Build.Obj("AccessDialog", nn.transform));
			Build.Set(nn, "accessDialog", ad);
			Build.Get<GameObject>(ad, "circle").AddComponent<TextMesh>().text = "通信中";
			Build.Fill(nn);
		}
		if (Object.FindObjectOfType<Tk2dDialogManager>() == null) Build.Obj("Tk2dDialogManager").AddComponent<Tk2dDialogManager>();
		if (Object.FindObjectOfType<TimeManager>() == null) Build.Obj("TimeManager").AddComponent<TimeManager>();
		if (Object.FindObjectOfType<TouchManager>() == null) Build.Obj("TouchManager").AddComponent<TouchManager>();
		if (Object.FindObjectOfType<HelpManager>() == null) Build.Add<HelpManager>(Build.Obj("HelpManager"));
	}

	// One clip per AUDIO_NAME constant with that prefix, named by its value.
	static AudioClip[] Clips(string prefix)
	{
		return typeof(AUDIO_NAME).GetFields(BindingFlags.Public | BindingFlags.Static)
			.Where(f => f.IsLiteral && f.Name.StartsWith(prefix))
			.Select(f => new AudioClip { name = (string)f.GetRawConstantValue() }).ToArray();
	}

	// A 3D camera tagged MainCamera at the origin looking along +z, and the tk2d UI camera far off to the side
	// (so its rays never reach world colliders) with its "tk2dCamera/MainAnchor"; returns the anchor.
	public static Transform Cameras(Vector3? mainPos = null)
	{
		GameObject main = Build.Obj("Main Camera", null, mainPos ?? new Vector3(0, 0, -10));
		main.tag = "MainCamera";
		main.AddComponent<Camera>();
		GameObject ui = Build.Obj("tk2dCamera", null, new Vector3(100000, 0, -10));
		ui.AddComponent<Camera>();
		ui.AddComponent<tk2dCamera>();
		return Build.Obj("MainAnchor", ui.transform).transform;
	}

	// A sprite collection holding the named sprites.
	public static tk2dSpriteCollectionData Collection(string name, params string[] sprites)
	{
		tk2dSpriteCollectionData d = Build.Obj(name).AddComponent<tk2dSpriteCollectionData>();
		d.spriteDefinitions = sprites.Select(s => new tk2dSpriteDefinition { name = s }).ToArray();
		return d;
	}

	// A sprite with a controller (what tk2dSpriteController / tk2dButtonController drive).
	public static T Sprite<T>(string name, Transform parent, Vector3? pos = null) where T : Component
	{
		GameObject go = Build.Obj(name, parent, pos);
		go.AddComponent<tk2dSprite>();
		return go.GetComponent<T>() ?? go.AddComponent<T>();
	}
}
