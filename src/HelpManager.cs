/*
 * Shows the help pages help_0 onward on one sprite, created the first time ShowHelp runs and
 * reused after that. Each open scales the page from 0.5 to 1 in unscaled time, so it animates
 * during a pause. The close button and the back key each run their own callback, both passed to
 * ShowHelp; both are cleared before the chosen one is called.
 */
using UnityEngine;

/// <summary>
/// ヘルプ表示（help_0～のページ送り）。ポーズ中でも動くよう実時間で動かす
/// </summary>
public class HelpManager : SingletonCustom<HelpManager> {
	private const float OPEN_TIME = 0.2f;	// 開くアニメーションの時間

	[SerializeField]
	private int page_num = 3;				// ページ数

	private tk2dSprite page_sprite;			// ページ表示
	private int page;
	private float open_rate = 1f;
	private System.Action on_close;			// 閉じるボタンで閉じたとき
	private System.Action on_back;			// 戻るキーで閉じたとき

	void Update () {
		// Animation runs only while the page is shown; after 0.1 s open_rate is 0.5 and the scale
		// is 0.75.
		if (open_rate < 1f && IsShowHelp()) {
			open_rate = Mathf.Min(1f, open_rate + Time.unscaledDeltaTime / OPEN_TIME);
			float s = Mathf.Lerp(0.5f, 1f, open_rate);
			page_sprite.transform.SetLocalScale(s, s, 1f);
		}
	}

	public void ShowHelp (System.Action onClose = null, System.Action onBack = null) {
		// Each open replaces the previous callbacks, even when null is passed.
		on_close = onClose;
		on_back = onBack;
		if (page_sprite == null) {
			page_sprite = new GameObject("HelpPage").AddComponent<tk2dSprite>();
			page_sprite.transform.SetParent(transform, false);
			// 画面を覆うコライダーで下へのタッチを止める
			BoxCollider _col = page_sprite.gameObject.AddComponent<BoxCollider>();
			_col.center = new Vector3(0f, 0f, 1f);
			// The collider is sized in screen pixels.
			_col.size = new Vector3(Screen.width, Screen.height, 1f);
		}
		page_sprite.gameObject.SetActive(true);
		open_rate = 0f;
		SetPage(0);
	}

	public bool IsShowHelp () {
		return page_sprite != null && page_sprite.gameObject.activeSelf;
	}

	/// <summary>
	/// 戻るキー: ヘルプを閉じる
	/// </summary>
	public void ClickBackButton () {
		Close(on_back);
	}

	public void PushClose () {
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("cancel");
		Close(on_close);
	}

	public void PushNext () {
		// At the last page, or at the first page in PushPrev, the push does nothing and plays no
		// sound.
		if (page < page_num - 1) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("button");
			SetPage(page + 1);
		}
	}

	public void PushPrev () {
		if (page > 0) {
			SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("button");
			SetPage(page - 1);
		}
	}

	private void SetPage (int _page) {
		page = _page;
		page_sprite.SetSprite("help_" + page);
	}

	private void Close (System.Action action) {
		// Closing while hidden does nothing and runs no callback.
		if (!IsShowHelp()) {
			return;
		}
		page_sprite.gameObject.SetActive(false);
		// The callbacks are cleared before the call, so a ShowHelp made inside the callback keeps
		// its new callbacks.
		on_close = on_back = null;
		if (action != null) {
			action();
		}
	}
}
