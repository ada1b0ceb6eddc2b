using UnityEngine;

/// <summary>
/// ポーズメニュー
/// SceneMain が Time.timeScale = 0 にして開く
/// </summary>
public class LayoutPause : MonoBehaviour {
	#region SerializeField宣言
	[SerializeField] GameObject		obj_stage_select;		// ステージセレクトボタン（ステージモード）
	[SerializeField] GameObject		obj_title;				// タイトルボタン（チャレンジモード）
	#endregion

	/// <summary>
	/// モードに合わせてボタンを出す
	/// </summary>
	public void Open(SceneMain.GameMode _mode) {
		obj_stage_select.SetActive(_mode == SceneMain.GameMode.Stage);
		obj_title.SetActive(_mode == SceneMain.GameMode.Challenge);
	}

	/// <summary>
	/// 再開（SceneMain のバックキーで閉じるときと同じ）
	/// </summary>
	public void PushResume() {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cancel", 0);
		Time.timeScale = 1;
		gameObject.SetActive(false);
	}

	public void PushRetry() {
		Leave("Main");
	}

	public void PushStageSelect() {
		Leave("StageSelect");
	}

	public void PushTitle() {
		Leave("Title");
	}

	void Leave(string _scene) {
		if (SingletonMonoBehaviour<TransitionManager>.Instance.isFading) {
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
		Time.timeScale = 1;
		// Paused during a pose, the pose's own resume dies with the scene: game time restarts here.
		TimeManager.Resume();
		SingletonMonoBehaviour<TransitionManager>.Instance.LoadLevel(_scene);
	}
}
