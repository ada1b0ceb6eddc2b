/*
 * A name entry dialog whose visibility is the GameObject's active state. Open clears the input,
 * resets the notice and shows the dialog. PushOk trims the name; an empty result shows a warning
 * and leaves the dialog open. Otherwise it stores the name and the "name set" flag through
 * GameManager, hides the dialog and calls the callback given to Open.
 */
using UnityEngine;

/// <summary>
/// ランキング名入力ダイアログ
/// 空の名前は受け付けない
/// </summary>
public class NameInputDialog : MonoBehaviour {
	#region SerializeField宣言
	[SerializeField] TextMesh	text_input;			// 入力中の名前
	[SerializeField] TextMesh	text_notice;		// 注意書き
	#endregion

	private string			input_name = string.Empty;
	private System.Action	on_close;

	public bool IsOpen {
		get { return gameObject.activeSelf; }
	}

	/// <summary>
	/// 開く（閉じたときに _on_close を呼ぶ）
	/// </summary>
	public void Open(System.Action _on_close) {
		on_close = _on_close;
		SetInputText(string.Empty);
		text_notice.text = "ランキングに表示する名前を入力してください";
		gameObject.SetActive(true);
	}

	/// <summary>
	/// 入力欄の文字
	/// </summary>
	public void SetInputText(string _text) {
		// Null becomes empty, so the Trim in PushOk always has a string to work on.
		input_name = _text ?? string.Empty;
		text_input.text = input_name;
	}

	public void PushOk() {
		// Spaces alone count as empty: "  " trims to a length of 0 and is rejected.
		string _name = input_name.Trim();
		if (_name.Length == 0) {
			text_notice.text = "名前が入力されていません";
			return;
		}
		SingletonMonoBehaviour<AudioManager>.Instance.PlaySE("enter");
		SingletonMonoBehaviour<GameManager>.Instance.SetRankingName(_name);
		SingletonMonoBehaviour<GameManager>.Instance.SetSettingRankingName(true);
		gameObject.SetActive(false);
		if (on_close != null) {
			on_close();
		}
	}
}
