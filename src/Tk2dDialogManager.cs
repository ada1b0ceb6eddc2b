/*
 * Shows a message with a row of labelled buttons, building a new DialogWindow object each time a
 * dialog opens. Opening while a dialog is shown destroys the old window and replaces its targets
 * and methods. PushButton(index) closes the dialog, then sends methods[index] to targets[index]
 * with SendMessage. Awake keeps only the first instance.
 */
using UnityEngine;

/// <summary>
/// 汎用ダイアログ（メッセージとボタン）。ウィンドウはDialogWindowで開閉する
/// </summary>
public class Tk2dDialogManager : SingletonCustom<Tk2dDialogManager> {
	private const float BUTTON_SPACE = 200f;	// ボタンの間隔

	public string Message { get; private set; }
	public string[] Labels { get; private set; }

	private DialogWindow window;				// 開いているウィンドウ（閉じたらnull）
	private GameObject[] targets;
	private string[] methods;

	void Awake () {
		if (this != Instance) {
			Destroy(gameObject);
			return;
		}
	}

	public void OpenDialog (string message, GameObject target, string method) {
		// The short form makes one "OK" button that calls one method.
		OpenDialog(message, new GameObject[] { target }, new string[] { method }, new string[] { "OK" });
	}

	/// <summary>
	/// ボタンiを押すとダイアログを閉じてtargets[i]にmethods[i]を送る（targetがnull・メソッド名が空なら閉じるだけ）
	/// </summary>
	public void OpenDialog (string message, GameObject[] targets, string[] methods, string[] labels, float _x = -1f, float _y = 0f, float _width = -1f, float _height = -1f, bool _flg = false) {
		// A dialog that is already open is replaced, and its pending target and method are
		// dropped.
		if (IsOpenDialog()) {
			Close();
		}
		Message = message;
		Labels = labels;
		this.targets = targets;
		this.methods = methods;

		window = new GameObject("DialogWindow").AddComponent<DialogWindow>();
		window.transform.parent = transform;
		window.mBackFade = new GameObject("BackFade").AddComponent<tk2dSprite>();
		window.mBackFade.transform.parent = window.transform;
		window.mDialogWindow = new GameObject("Window");
		window.mDialogWindow.transform.parent = window.transform;
		AddText("Message", message, 0f, 80f);
		for (int i = 0; i < labels.Length; i++) {
			// Buttons are centred 200 apart: three labels sit at x = -200, 0 and 200, and two at
			// -100 and 100.
			AddText("Button" + i, labels[i], (i - (labels.Length - 1) * 0.5f) * BUTTON_SPACE, -120f);
		}
	}

	private void AddText (string name, string text, float x, float y) {
		GameObject go = new GameObject(name);
		go.transform.parent = window.mDialogWindow.transform;
		// z = -1 places the text in front of the window.
		go.transform.SetLocalPosition(x, y, -1f);
		go.AddComponent<TextMesh>().text = text;
	}

	public bool IsOpenDialog () {
		return window != null;
	}

	public void PushButton (int index) {
		if (!IsOpenDialog()) {
			return;
		}
		// index selects the same position in targets and methods as the pressed label.
		GameObject target = targets[index];
		string method = methods[index];
		// Closing before SendMessage means a handler that opens a new dialog does not have it
		// destroyed straight away.
		Close();
		if (target != null && !string.IsNullOrEmpty(method)) {
			target.SendMessage(method);
		}
	}

	// すぐ消す（DialogWindow.CloseButtonは開くアニメーション前に呼ぶと閉じきらないため使わない）
	private void Close () {
		// The window is destroyed immediately, and window is cleared so IsOpenDialog reports
		// closed in the same frame.
		Destroy(window.gameObject);
		window = null;
	}
}
