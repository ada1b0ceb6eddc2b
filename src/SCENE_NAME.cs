using UnityEngine;

/// <summary>
/// シーン名
/// </summary>
public static class SCENE_NAME {
	/// <summary>
	/// Unity loads scenes by these exact strings, so renaming a scene needs the same change here.
	/// </summary>
	public const string SCENE_TITLE			= "Title";			// タイトル
	public const string SCENE_STAGESELECT	= "StageSelect";	// ステージ選択
	public const string SCENE_COLLECTION	= "Collection";		// 衣装図鑑
	public const string SCENE_MAIN			= "Main";			// ストーリーモード
	public const string SCENE_ENDLESS		= "Endless";		// エンドレスモード
	public const string SCENE_RANKING		= "Ranking";		// ランキング

}
