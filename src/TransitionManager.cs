/*
 * Changes scenes by fading to black, loading, then fading back, on one object kept across loads;
 * any copy that is not Instance destroys itself in Awake. LoadLevel starts Transition, and
 * isFading rejects further requests until the fade-in ends. prev_scene_name is taken just before
 * the load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// シーン遷移（フェードアウト→ロード→フェードイン）。シーンをまたいで残る
/// </summary>
public class TransitionManager : SingletonMonoBehaviour<TransitionManager> {
	private const float DEFAULT_FADE_TIME = 0.4f;

	public bool isFading;				// フェード中
	public tk2dSprite fade_sprite;		// 画面全体を覆うフェード

	private string prev_scene_name = string.Empty;

	void Awake () {
		if (this != Instance) {
			Destroy(gameObject);
			return;
		}
		DontDestroyOnLoad(gameObject);
		SetFadeAlpha(0f);
	}

	public void LoadLevel (string scene) {
		LoadLevel(scene, DEFAULT_FADE_TIME);
	}

	public void LoadLevel (string scene, float time) {
		if (isFading) {
			return;
		}
		isFading = true;
		StartCoroutine(Transition(scene, time));
	}

	/// <summary>
	/// ひとつ前のシーン名
	/// </summary>
	public string GetPrevSceneName () {
		return prev_scene_name;
	}

	private IEnumerator Transition (string scene, float time) {
		yield return StartCoroutine(Fade(0f, 1f, time));
		prev_scene_name = SceneManager.GetActiveScene().name;
		SceneManager.LoadScene(scene);
		// LoadScene finishes loading in the next frame, so this wait lets the new scene start
		// before the fade-in.
		yield return null;
		yield return StartCoroutine(Fade(1f, 0f, time));
		isFading = false;
	}

	// ポーズ中（Time.timeScale = 0）でも進むように実時間でフェード
	private IEnumerator Fade (float from, float to, float time) {
		// With time 0 the loop is skipped and the alpha jumps to the end value.
		for (float t = 0f; t < time; t += Time.unscaledDeltaTime) {
			SetFadeAlpha(Mathf.Lerp(from, to, t / time));
			yield return null;
		}
		SetFadeAlpha(to);
	}

	private void SetFadeAlpha (float alpha) {
		if (fade_sprite == null) {
			return;
		}
		fade_sprite.color = new Color(0f, 0f, 0f, alpha);
		fade_sprite.gameObject.SetActive(alpha > 0f);
	}
}
